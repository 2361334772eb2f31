/*
 * Runs a race level. Awake fetches the RaceManager and hands it to the child RaceView. Start calls
 * Init, which performs the base setup and subscribes to the race finish. Init then links the
 * GraphPath and ControlController and fills the track's opponent ids if they are empty. It spawns
 * one AI car per track spawn, then the player at the next spawn point, disables movement and
 * initialises the race manager. StartRace later starts the race and re-enables movement. The
 * SpawnCar override gives each car an AI component and registers it as a racer.
 */
using System.Collections.Generic;
using branoren;
using UnityEngine;

/// <summary>
/// Уровень гонки: соперники и игрок спавнятся на один и тот же
/// маршрут и победителя определяет время входа в финиш
/// </summary>
public class LevelRace :  LevelBase {
	
    [HideInInspector]
    public RaceManager raceManager;

    // Машина игрока.
    [HideInInspector]
    public Car playerCar;
    
    [HideInInspector]
    public ControlController controlController;

    /// <summary>
    /// raceManager must be set here, because Init subscribes to its finish event and passes it the
    /// GraphPath.
    /// </summary>
    private void Awake() {
        // Если изначально не включен объект со сценой, то всё равно ставим в начале взятие дочернего компонента.
        raceManager = gameObject.GetComponent<RaceManager>();
        transform.GetComponentInChildren<RaceView>().raceManager = raceManager;
    }
    
    
    // Инициализация уровня
    private void Start () {
        Init();
    }

    public override void Init() {
        base.Init();

        raceManager.RaceFinish += OnFinishRaceHandler;

        raceManager.GraphPath = FindObjectOfType<GraphPath>();
        Debug.Log(FindObjectOfType<GraphPath>());
        
        controlController = FindObjectOfType<ControlController>();

        // Opponent ids are generated only when the saved track has none. The inner while loop
        // fills the whole list with distinct random ids from 1 to 24 on the first pass, since
        // Random.Range excludes its int maximum.
        if (ShareData.loadedTrack != null && ShareData.loadedTrack.opponents.Length == 0)
        {
            List<int> randomPalyers = new List<int>();
            
            ShareData.loadedTrack.opponents = new int[ShareData.loadedTrack.spawns.Length];

            for (var counter = 0; counter < ShareData.loadedTrack.opponents.Length; counter++)
            {
                int randNum = 0;
                while (randomPalyers.Count < ShareData.loadedTrack.spawns.Length)
                {
                    randNum = UnityEngine.Random.Range(1, 25);
                    if (!randomPalyers.Contains(randNum)) {
                        randomPalyers.Add(randNum);

                    }
                }
            }

            // The new ids replace the zero-filled array and are saved, so the same opponents are
            // used on the next load.
            ShareData.loadedTrack.opponents = randomPalyers.ToArray();
            GameSaver.SaveTrack(ShareData.loadedTrack);
            GameSaver.SaveGame();
        }

        // Slots below spawns.Length get AI cars, and the slot equal to spawns.Length gets the
        // player. Example: with 3 spawns, AI cars use points 0 to 2, the player uses point 3, and
        // playerSpawnPosition is 3.
        for (var i = 0; i < 6; i++)
        {
            if (i < ShareData.loadedTrack.spawns.Length)
            {
                var spawnInfo = ShareData.loadedTrack.spawns[i];
                
                // The stored upgrade level is divided by ten, so 7 becomes 0.7. The opponent id
                // selects the racer's localized name.
                SpawnCar(
                    spawnPoints[i].position, spawnPoints[i].rotation,
                    spawnInfo.spawnCar.ToString(),ShareData.loadedTrack.opponents[i], spawnInfo.upgradeLvl/10f, -1, spawnInfo.aiDifficult);
            }
            else
            {
                // playerID 0 takes the player path, where parameters come from the saved slot, so
                // the 10f upgrade value is not used for them.
                Car car = SpawnCar(
                    spawnPoints[i].position, spawnPoints[i].rotation,
                    GameSaver.GameSave.car, -1, 10f,0);
                
                CameraControl.instance.SetTargetCar(car);

                raceManager.playerSpawnPosition = ShareData.loadedTrack.spawns.Length;
                
                break;
            }
        }

        // Movement stays disabled until StartRace is called.
        controlController.MoveControlEnabled = false;
        
        raceManager.Init();
    }

    public void StartRace() {
        raceManager.StartRace();
        controlController.MoveControlEnabled = true;
    }


    // Спавн объектов в виде игроков в точке данной позиции
    public override Car SpawnCar(Vector3 position, Quaternion rotation, string carName, int racerNameID, float upgradeLvl,
        int playerID = -1, float difficult = 1) {
        
        // The base call already adds the car to obstacles and runs car.Init; car.Init runs again
        // at the end, after the AI and racer setup.
        Car car = base.SpawnCar(position, rotation, carName, racerNameID, upgradeLvl, playerID, difficult);

        AI ai = car.GetComponent<AI>();

        if (ai == null)
            ai = car.gameObject.AddComponent<AI>();

        ai.SetAiDifficalt(difficult);

        if (playerID >= 0)
        {
            playerCar = car;
            ai.isPlayer = true;
            controlController.Init(playerCar);
            raceManager.AddRacer(car, "Player", 0, 1);
        }
        else
        {
            // AI racers are named by looking up the localized string "racer_" plus the id, and are
            // added with -1 where the player gets 0.
            raceManager.AddRacer(car, LocaleManager.getString("racer_" + racerNameID, true), -1, 1);
        }

        // This assigns the same list object, so the AI sees obstacles added or removed later.
        ai.neighbors = obstacles;

        car.Init();

        return car;
    }
    
    // Спавн объекта в указанной данной позиции.
    public override void Spawn (int num) {
    }
    
    public override void DrawGUI() {
    }
    
    private void OnFinishRaceHandler(object sender, System.EventArgs e) {
        Racer racer = (Racer) sender;
        
        controlController.ShowControls(false);
    }
}
