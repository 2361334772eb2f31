using System;
using galveLix;

/// <summary>
/// Синглтон(местами статический класс) содержащий в себе данные Игрока
/// </summary>
public class Player {

    public static Action OnAdjMoney;

    /// <summary>
    /// Метод изменения колличества денег
    /// </summary>
    public static void AdjMoney (int val, bool isBeads) {

        if (!isBeads) {

            SettingManager.data.coins += val;

            if (SettingManager.data.coins < 0) 
            {
                SettingManager.data.coins = 0;
            }
        } else {
        
            SettingManager.data.beads += val * -1;

            if (SettingManager.data.beads < 0) 
            {
                SettingManager.data.beads = 0;
            }
        
        }

        if (OnAdjMoney != null)
        {
            OnAdjMoney();
        }
    }

    // Проверка на доступность сезонов
    public static int SeasonsAvailable () {
        return GameSaver.GameSave.progressCup + 1;
    }
}
