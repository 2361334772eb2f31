using System;

[Serializable]
public class RacerAchievements
{
    // Стабильность, сколько прошел свехполученого урона
    private int _damageCount;
    
    //Аварийный таран, таранил соперников
    private int _crashCount;

    //Неукротимый — врезался в стены
    private int _hitCount;

    //Велосипедист — он проехал так быстро, что оторвался от поверхности трассы
    private float _airTime;

    //Одиночка — первый круг с лучшим временем
    private bool _isBestLap;

    //Легкий водила — он вернулся на финиш с целыми колесами
    private bool _isEasyDriver;


    public int HitCount                         //неукротимый в стены врезался
    {
        get { return _hitCount; }
        set { _hitCount = value; }
    }

    public int CrashCount
    {
        get { return _crashCount; }
        set { _crashCount = value; }
    }

    public int DamageCount
    {
        get { return _damageCount; }
        set { _damageCount = value; }
    }

    public float AirTime
    {
        get { return _airTime; }
        set { _airTime = value; }
    }

    public bool IsBestLap
    {
        get { return _isBestLap; }
        set { _isBestLap = value; }
    }

    public bool IsEasyDriver
    {
        get { return _isEasyDriver; }
        set { _isEasyDriver = value; }
    }

}
