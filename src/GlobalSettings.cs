/*
 * Game-wide tuning values and file paths, all static. Most are compile-time constants. The paths
 * and Vector3 values are static fields, set once when the class is first used.
 */
using UnityEngine;

public class GlobalSettings : MonoBehaviour
{
    /// <summary>
    /// A path relative to the process's working directory, pointing into the project's Resources
    /// folder.
    /// </summary>
    public static string File_cars = ".//Assets//Resources//cars.bytes";
    /// <summary>
    /// Built from Application.persistentDataPath at static initialization. GameSaver and Garage use
    /// this one path both for the existence check and for reading and writing the JSON save.
    /// </summary>
    public static string File_save = Application.persistentDataPath + "//data";
    #region Settings
	#region System
	public const float SCREEN_OPTIMAL_HEIGHT = 1200;
	#endregion
    public const string Asset_cars = "cars";
    
    public const float CAR_MAX_WEIGHT = 55;
    /// <summary>
    /// Vector3 can't be const, so these are plain static fields. Unlike BOOSTER_FORCE they are not
    /// readonly, so any code can change them at runtime for every reader.
    /// </summary>
    public static Vector3 CAR_MIN_SLOPE_ANGLES = new Vector3(11, 0, 6);
    public static Vector3 CAR_MAX_SLOPE_ANGLES = new Vector3(18, 0, 10);

    public const float CAR_WHEELS_ANGLE = 35;

    /// <summary>
    /// Several related values here come as MIN and MAX constants with the same stem.
    /// </summary>
    public const float CAR_MIN_TORQUE = 350;
    public const float CAR_MAX_TORQUE = 650;

    public const float CAR_NITRO_TIME = 1.75f;
    public const float CAR_NITRO_DELAY = 0.6f;
    /// <summary>
    /// A count held as a float, 4.
    /// </summary>
    public const float CAR_NITRO_COUNT = 4;
    public const float CAR_NITRO_REGENERATION_TIME = 10;
    /// <summary>
    /// Unlike CAR_NITRO_COUNT, this count is an int.
    /// </summary>
    public const int CAR_REPAIR_COUNT = 7;

    /// <summary> 
    /// Урон, наносимый по автомобилю 
    /// </summary>
    public const float CAR_MIN_DAMAGE_POWER = 1.75f;
    public const float CAR_MAX_DAMAGE_POWER = 25;

    /// <summary> 
    /// Количество действий для активации накопителя энергии( при достижении будет менять его состояние ( 0(использован) <--> 1(напол.) ))
    /// </summary>
    public const float BOOSTER_ACTION_CHARGE = 10;
    public const float BOOSTER_USE_DELAY = 1f;
    /// <summary> 
    /// Сила для отбрасывания машин, по которым был выстрелен луч с накопителя энергии
    /// </summary>
    public static readonly Vector3 BOOSTER_FORCE = Vector3.up * 225;
    /// <summary> 
    /// Кол-во действий для включения луча с накопителя энергии
    /// </summary>
    public const float BOOSTER_ELECTRIC_RAY_ACTION = 12.5f;
    /// <summary> 
    /// Дистанция для включения электромагнитного импульса
    /// </summary>
    public const float BOOSTER_EMP_DISTANCE = 11.5f;
    /// <summary> 
    /// Кол-во действий для включения щита с накопителя энергии
    /// </summary>
    public const float BOOSTER_SHIELD_ACTION = 15f;


    public const float CAR_SPEED_REGENERATION_SPEED = 0.275f;

    public const float UPGRADE_MIN_HANDLING = 19.75f;
    public const float UPGRADE_MAX_HANDLING = 52.5f;

    public const float UPGRADE_MIN_ACCELERATION = 15.5f;
    public const float UPGRADE_MAX_ACCELERATION = 60;

    /// <summary>
    /// The speed pair is on a far larger scale than the other upgrade pairs, 7800 to 16000 against
    /// values under 100.
    /// </summary>
    public const float UPGRADE_MIN_SPEED = 7800;
    public const float UPGRADE_MAX_SPEED = 16000f;

    /// <summary>
    /// The top end is exactly 1, and the bottom is 0.05.
    /// </summary>
    public const float UPGRADE_MIN_ROBUSTNESS = 0.05f;
    public const float UPGRADE_MAX_ROBUSTNESS = 1;

    /// <summary>
    /// These three skid mark values plus SKIDMARKS_MIN_DISTANCE below form one group.
    /// </summary>
    public const int SKIDMARKS_MAX_MARKS = 512;
    public const float SKIDMARKS_MARK_WIDTH = 0.65f;
    public const float SKIDMARKS_GROUND_OFFSET = 0.05f;
    /// <summary>
    /// Минимальное расстояние между 2-мя следами от покрышек
    /// </summary>
    public const float SKIDMARKS_MIN_DISTANCE = 1.2f;

    public const float SHADOW_DISTANCE = 12;
    public const float SHADOW_OFFSET = 0.2f;


    /// <summary>
    /// Stands alone, with no MIN or MAX partner.
    /// </summary>
    public const float AI_DASHING_DRIVER_01 = 0.175f;
    // 1 Путь
    public const float AI_MIN_PATH_FOLLOW_MIN_DISTANCE = 3;
    /// <summary>
    /// In this pair and several AI pairs below, the MIN constant holds the larger number: 3 against
    /// 1, 20 against 6, 35 against 25. Code that combines them cannot assume MIN is not above MAX.
    /// </summary>
    public const float AI_MAX_PATH_FOLLOW_MIN_DISTANCE = 1;

    public const float AI_MIN_PATH_FOLLOW_MAX_DISTANCE = 20;
    public const float AI_MAX_PATH_FOLLOW_MAX_DISTANCE = 6;

    public const float AI_MIN_PATH_FOLLOW_POWER = 35;
    public const float AI_MAX_PATH_FOLLOW_POWER = 45;

    // 2 Избегания машин
    public const float AI_MIN_AVOID_CARS_DISTANCE = 15;
    /// <summary>
    /// Both ends equal 15.
    /// </summary>
    public const float AI_MAX_AVOID_CARS_DISTANCE = 15;
    // 2 Избегания препятствий
    public const float AI_MIN_AVOID_OBSTACLE_DISTANCE = 35;
    /// <summary>
    /// MIN is again the larger here, 35 against 25, and the arrive pair below repeats the same
    /// numbers.
    /// </summary>
    public const float AI_MAX_AVOID_OBSTACLE_DISTANCE = 25;
    public const float AI_MIN_ARRIVE_OBSTACLE_DISTANCE = 35;
    public const float AI_MAX_ARRIVE_OBSTACLE_DISTANCE = 25;
    // 3 Избегания препятствий
    public const float AI_MIN_AVOID_OBSTACLE_POWER = 0.4f;
    /// <summary>
    /// Here MIN is the smaller, 0.4 against 0.6.
    /// </summary>
    public const float AI_MAX_AVOID_OBSTACLE_POWER = 0.6f;
    public const float AI_MIN_ARRIVE_OBSTACLE_POWER = 0.6f;
    /// <summary>
    /// Both ends equal 0.6.
    /// </summary>
    public const float AI_MAX_ARRIVE_OBSTACLE_POWER = 0.6f;

    public const float AI_BOOSTER_DISTANCE = 15;

    /// <summary>
    /// The camera pairs all have MIN below MAX: 9 to 16, 24.5 to 33.5 and 44.5 to 73.5.
    /// </summary>
    public const float CAMERA_MIN_ORTHOGRAPHICSIZE = 9;
    public const float CAMERA_MAX_ORTHOGRAPHICSIZE = 16;


    public const float CAMERA_MIN_FOV = 24.5f;
    public const float CAMERA_MAX_FOV = 33.5f;

    public const float CAMERA_MIN_DISTANCE = 44.5f;
    public const float CAMERA_MAX_DISTANCE = 73.5f;

    public const float CAMERA_MOVE_OFFSET_POWER = 19;
    #endregion
}
