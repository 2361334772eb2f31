using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using branoren;
using galveLix;

[Serializable]
public class Racer
{
    public RacerAchievements RacerAchievements;
    
	public string name = "RacerAI";                //имя гонщика, чисто для сбора статистики, и чтобы глаза не мозолил
	
    public int finishPosition = -1;                //финишная позиция

	public int playerID = -1;                      //наличие этого параметра определяет принадлежность к игроку
	public Car Car;                                //машина данного гонщика, с её помощью можно получить данные о скорости, стороне движения, уносе и тп, а так же управлять машиной
	public AI ai;                                  //объект AI, который отвечает за работу гонщика
	public float difficult;                        //уровень сложности
	public float distToEndLap;                     //Растояние до конца круга, это параметр может использоваться для вычисления занятой позиции, вычисляется функцией AI DistToEndLap
	public int checkPointNum = 0;                  //номер последнего пройденного чекпойнта по ходу движения
	public int lapComplited = 0;                   //количество законченных кругов
	public float curLapTime = 0;                   //текущее время прохождения круга
	public float bestLapTime = 0;                  //лучшее время круга
	public bool finished = false;	               //закончен/не закончен заезд
	public int racePosition = 0;				   //текущая позиция в гонке
	public float allRaceTime = 0;                  //общее время потраченное гонщиком в гонке
    public bool destroyed = false;                 // машина разбита и при этом финишировала
    public bool isLap; //используется для определения нового круга после восстановления машины
}


/// <summary>
/// RaceManager - главный объект, который управляет гонкой
/// </summary>
///
public class RaceManager : MonoBehaviour
{
    public event EventHandler RaceStart;
	public event EventHandler RaceFinish;
	public event EventHandler RacerFinish;
	public event EventHandler RacerСhangePosition;
    public Action<Racer> RacerLapFinish;
    public Action<int> SeasonFinish;

    public LevelInfo 		levelInfo;								              //объект содержит информацию об уровне
    public List<Racer> 		racers = new List<Racer>();				              //это список всех гонщиков рассматриваются как гонщики с разным уровнем сложности
    private GraphPath 		_graphPath;								              //путь по которому будут идти гонщики
    private int 			lapsCount = 20;							              //количество кругов, берётся из загруженного трека
    public Racer 			playerRacer;							              //указатель на объект Racer, который отвечает за принадлежность к игроку
    public float 			updateRacePositionDelay = 2.0f;			              //как часто будет обновляется позиция, при сложных трассах и высоком FPS вычисления не нужно выполнять кажды кадр
    private float 			_raceTime = 0;											  //время гонки

    private bool 			isRacing = false;										  //гонка запущена
    
    private bool _wrongWay = false;                                                   //гонщик против движения
    private float _curWrongWayTime = 0f;                                              //таймер между показами предупредительных надписей
    private float _showWrongWayTime = 1.5f;                                           //время показа сообщения

    public int playerSpawnPosition = 0; //с какой позиции стартуем
    
    public GraphPath GraphPath
    {
        get { return _graphPath; }
        set { _graphPath = value; }
    }

    public void Init()
    {
        gameObject.AddComponent<AICheatController>();										   //добавляется AICheatController
    }

    public Racer PlayerRacer()
    {
        return playerRacer;
    }

    
    //текущее время гонки
    public float GetRaceTime()
    {
        return _raceTime;
    }
    public int LapsCount()
    {
        lapsCount = ShareData.loadedTrack.lapsCount;
        return lapsCount;
    }
    public Track CurTrack()
    {
        return ShareData.loadedTrack;
    }
    
	public void AddRacer(Car car, string racerName, int playerID = -1, float difficult = 1){   //добавляет нового гонщика, car - машина гонщика, racerName - имя гонщика, playerID - если гонщик принадлежит игроку, то ID >= 0 иначе -1, difficult - сложность управления AI
        Racer tRacer = new Racer();
        tRacer.name = racerName;
        
        tRacer.playerID = playerID;
        tRacer.difficult = difficult;

        tRacer.Car = car;
        tRacer.ai = car.GetComponent<AI>();

        tRacer.ai.difficult = difficult;
        tRacer.ai.SetPath(_graphPath.GetLapPath(false, false));
		tRacer.ai.racer = tRacer;
        

        if (playerID >= 0)
        {
            playerRacer = tRacer;
            playerRacer.ai.OnWrongWay += OnWrongWayHandler;
            playerRacer.ai.OnRightWay += OnRightWayHandler;
            playerRacer.RacerAchievements = new RacerAchievements();
            car.OnAir += (x) => playerRacer.RacerAchievements.AirTime += x;
        }

        racers.Add(tRacer);

        tRacer.racePosition = racers.Count;
        SetRacerPosition(tRacer, tRacer.racePosition);

        tRacer.ai.OnCheckPoint += OnCheckPointHandler;
        car.OnRestore += OnRestoreHandler;
        
        tRacer.ai.isControlled = false;
		car.racer = tRacer;
    }

    //Запуск гонки
    public void StartRace()
    {
        Console.warning("START RACE!");

        isRacing = true;
        _raceTime = 0;

        for (var i=0; i<racers.Count; i++)
        {
			racers[i].ai.isControlled = true;
			racers[i].curLapTime = 0;
        }
        
        if(RaceStart != null)
            RaceStart(this, EventArgs.Empty);
		
        updateRacePositionDelay = 3.0f;
        _curWrongWayTime = _showWrongWayTime;

        if (ShareData.curSeason != null)
        {
            AnalyticsDecorator.instance.startRace(ShareData.curSeason.name, ShareData.loadedTrack.scene_name);
        }
    }
    //расстояние до финиша всей гонки
    public float GetDistToEndRace(Racer racer)
    {
        float distToEndLap = racer.ai.DistToEndLap();
        distToEndLap = Mathf.Clamp(distToEndLap, 0, racer.ai.path.GetLenghtPath());
        float distToEndRace = (racer.ai.path.GetLenghtPath() * lapsCount) - (racer.ai.path.GetLenghtPath() - distToEndLap + ((racer.ai.path.GetLenghtPath()) * racer.lapComplited + 1));
        return Mathf.Clamp(distToEndRace, 0, (racer.ai.path.GetLenghtPath() * lapsCount));
    }



    // вызывается каждый кадр
    void Update()
    {
        if (!isRacing) return;                                                       //если гонка не запущена, ничего не делаем
        
        //обновление таймера
        _raceTime += Time.deltaTime;
        updateRacePositionDelay -= Time.deltaTime;
        for (var i = 0; i < racers.Count; i++)
        {
            if (!racers[i].finished)
            {
                racers[i].curLapTime += Time.deltaTime;
                racers[i].allRaceTime += Time.deltaTime;
            }
        }
        //по истечении Delay, вызывается UpdateRacersProgress обновляется значение позиции гонщиков
        if (updateRacePositionDelay <= 0.0f)
        {
            UpdateRacersProgress();
            updateRacePositionDelay = 2.0f;
        }
        //сообщение об неправильном направлении движения
        if (_wrongWay)
        {
            _curWrongWayTime -= Time.deltaTime;
            if (_curWrongWayTime < 0)
            {
                (Level.instance as GrandPrix).gameMenu.notificationToast.show(LocaleManager.getString("msg_wrong_way"), NotificationToast.Type.Alert);
                if (!SoundPlayer.instance.isPlaying("WrongWay"))
                    SoundPlayer.instance.play("WrongWay", 0);
                _curWrongWayTime = _showWrongWayTime;
            }
        }
        
        // ближайшая к игроку waypoint
        Waypoint nearestWaypoint = _graphPath.GetNearestWaypoint(playerRacer.ai.GetCar().GetPosition);
        // если её нет в текущем пути игрока, путь перестраивается от неё
        if (!playerRacer.ai.path.waypoints.Contains(nearestWaypoint))
        {
            playerRacer.ai.SetPath(_graphPath.GetLapPath(nearestWaypoint), nearestWaypoint);
        }
    }

    //обновление текущей позиции гонщиков в гонке
    private void UpdateRacersProgress()
    {
        //обновление distToEndLap у всех гонщиков, гонщики которые достигли финиша имеют значение distToEndLap = 0
        for (int i = 0; i < racers.Count; i++)
        {
            if (!racers[i].finished)
                racers[i].distToEndLap = racers[i].ai.DistToEndLap();
        }

        // отсортированные гонщики с обновлением позиции у них в гонке
        racers = racers.OrderBy(x => lapsCount - x.lapComplited).ThenBy(x => x.distToEndLap).ToList();

        for (int i = 0; i < racers.Count; i++)
        {
            if (!racers[i].finished)
                SetRacerPosition(racers[i], i+1);
        }
    }

    //установка позиции гонщика в гонке
    private void SetRacerPosition(Racer racer, int position)
    {
		racer.racePosition = position;
		
		if(RacerСhangePosition != null)
            RacerСhangePosition(racer, EventArgs.Empty);
    }
	
	//восстановление машины после переворота
	private void OnRestoreHandler(Car car)
	{
		AI ai = car.GetComponent<AI>();
		
		int nextWaypoint = ai.path.NextWaypoint(ai.currentPathWaypoint);
		if (nextWaypoint == 0)
		    ai.racer.isLap = true;
		ai.SetWaypointIndex(nextWaypoint);
		
		Vector3 wayDir = (ai.path.WaypointPosition(ai.path.PreWaypoint(nextWaypoint)) - ai.path.WaypointPosition(nextWaypoint));
		Quaternion wayRotation = Quaternion.LookRotation(-wayDir, Vector3.up);
		car._transform.position = ai.path.WaypointPosition(nextWaypoint) + Vector3.up * 2.0f;
		car._transform.rotation = wayRotation;
	}

    private void OnWrongWayHandler(System.Object sender, EventArgs e)
    {
        if (_wrongWay)
            return;
        _curWrongWayTime = _showWrongWayTime;
        _wrongWay = true;
    }

    private void OnRightWayHandler(System.Object sender, EventArgs e)
    {
        if (!_wrongWay)
            return;
        (Level.instance as GrandPrix).gameMenu.notificationToast.hide();
        _wrongWay = false;
        SoundPlayer.instance.stop("WrongWay");
    }
	

    //вызывается при достижении гонщиком чекпойнта
	private void OnCheckPointHandler(AI ai)
	{
		Racer racer = ai.racer;
		
		int checkPoint = ai.currentPathWaypoint;
		
		if(racer.finished)
		    return;
		
		if ((checkPoint == 0 && racer.checkPointNum == (ai.path.GetWaypointsCount() - 1)) || racer.isLap)
		{
            racer.isLap = false;
            if (racer.lapComplited < lapsCount)
			{
				racer.ai.SetPath(_graphPath.GetLapPath(false, false));
				
				racer.lapComplited++;
				racer.distToEndLap = racer.ai.DistToEndLap();
				
				if(racer.curLapTime < racer.bestLapTime || racer.bestLapTime == 0)
					racer.bestLapTime = racer.curLapTime;
					
				if (RacerLapFinish != null)
				    RacerLapFinish(racer);
			}
			
			//отсчёт чекпойнтов в следующем круге начинается с первого
			racer.checkPointNum = 0;
			
			if (racer.lapComplited == lapsCount)
			{
				//вычисление финишной позиции
				int finishPos = 0;
				for (int i = 0; i < racers.Count; i++)
				{
					if (racers[i].finished)
						finishPos++;
				}
				
				racer.finishPosition = finishPos + 1;
				racer.finished = true;
				
				if(RacerFinish != null)
				    RacerFinish(racer, EventArgs.Empty);
				    
				if (racer.playerID >= 0)
				{
					EndRace(racer);
					racer.ai.isPlayer = false;
				}
			}
			else
			{
				racer.curLapTime = 0;
			}
		}
		else
		{
			racer.checkPointNum++;
		}
		
		if (checkPoint == 0)
			racer.checkPointNum = 0;
		
		//обнуление дистанции, до конца трека для финишировавших гонщиков
		if (racer.finished)
		{
			racer.distToEndLap = 0;
			return;
		}
	}

    //закончить гонку, игрок финишировал
    private void EndRace(Racer player)
	{
		ShareData.playerRacer = player;

        if (RaceFinish != null)
		    RaceFinish(player, EventArgs.Empty);
		
		Finish(player);

        Console.warning("END RACE: " + player.finishPosition);

        if (ShareData.curSeason != null && player.finishPosition > 3)
        {
            AnalyticsDecorator.instance.failRace(ShareData.curSeason.name, ShareData.loadedTrack.scene_name);
        }
        else if (ShareData.curSeason != null)
        {
            AnalyticsDecorator.instance.completeRace(ShareData.curSeason.name, ShareData.loadedTrack.scene_name);
        }

        GameSaver.SaveTrack(ShareData.loadedTrack);
        GameSaver.SaveGame();
	}
    
	public void Finish(Racer racer)
	{
		if (racer.Car.GetMaxHealth() == racer.Car.GetHealth()) 
		    racer.RacerAchievements.IsEasyDriver = true;
		
		if (racer.finishPosition == -1)  return;
		
		//открытие нового трека
		if (ShareData.loadedTrack.finishPosition == 0 && racer.finishPosition <= 3)
		{
		    NextTrackUnlock();
		}

		if (ShareData.loadedTrack.finishPosition > racer.finishPosition || ShareData.loadedTrack.finishPosition == 0)
		{	
			if (racer.finishPosition <= 3)
			{
				ShareData.loadedTrack.finishPosition = racer.finishPosition;
			}
		}
		
		if (racer.bestLapTime < ShareData.loadedTrack.bestLapTime || ShareData.loadedTrack.bestLapTime == 0)
		{
			ShareData.loadedTrack.bestLapTime = racer.bestLapTime;
		}
		
		// общее время
		if (ShareData.loadedTrack.bestRaceTime > racer.allRaceTime || ShareData.loadedTrack.bestRaceTime == 0)
		{
				ShareData.loadedTrack.bestRaceTime = racer.allRaceTime;
		}
	}
	
	private void NextTrackUnlock()
	{
		Cup cup = CompaingControl.Instance.GetCupByNum(0, GameSaver.GameSave.progressCup);
		if (GameSaver.GameSave.progressTrack < cup.tracks.Length-1)
		{
			GameSaver.GameSave.progressTrack++;
		}
		else
		{
			//закончить сезон
			if (SeasonFinish != null)
				SeasonFinish(GameSaver.GameSave.progressCup);
				
			if (ShareData.curSeason != null)
			{
				ShareData.curSeason.isWin = true;
				GameSaver.SaveSeason(ShareData.curSeason);
			}
		}

		GameSaver.SaveGame();
	}
}
