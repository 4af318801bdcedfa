/*
 * Builds a tile grid from tab-separated map text, fits the orthographic camera and background to
 * it, turns tab-separated wave text into per-wave spawn lists, and runs the spawn timers each
 * frame. Start works in a fixed order: background, then grid and camera, then buildPath, then
 * startSpawn, then the wave label, which prints the wave count that startSpawn fills in. Routing
 * is a breadth-first search spreading out from every end cell that gives each reachable walkable
 * cell weighted next steps. buildPath installs a result only when every walkable cell has a next
 * step, and prepareTryPath uses the same test to preview blocking one cell. Update counts down the
 * rest period, then releases enemies per spawn point until every list is done, after which
 * nextWave can advance the shared wave counter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using System.IO;

public class CellManager : Singleton<CellManager>
{
    /// <summary>
    /// Filled in map order, row by row and left to right; the spawn point number in each wave row
    /// indexes this list, so the first spawn cell in the map text is point 0.
    /// </summary>
    public List<Cell> spawnPoints = new List<Cell>();
    /// <summary>
    /// Every end cell; the path search starts from all of them at once.
    /// </summary>
    public List<Cell> endPoint = new List<Cell>();

    /// <summary>
    /// Cell pitch in world units for both axes; cell centers and the camera fit are both computed
    /// from these values.
    /// </summary>
    private const float cellWidth = 89.0f;
    private const float cellHeight = 89.0f;

    /// <summary>
    /// Map text; when unassigned, Start reads the "mapData" scene parameter instead.
    /// </summary>
    public TextAsset stageDataName;
    /// <summary>
    /// Indexed [row, column]; row 0 is the top line of the map text and is placed highest on
    /// screen.
    /// </summary>
    public Cell[,] cells;
    /// <summary>
    /// Cell prefabs indexed by the number at the start of each map token; the same number is also
    /// cast to CellType.
    /// </summary>
    public List<GameObject> cellList;

    /// <summary>
    /// Wave text; when unassigned, startSpawn reads the "waveData" scene parameter instead.
    /// </summary>
    public TextAsset waveDataTxt;
    /// <summary>
    /// Added to the orthographic half-height, which leaves at least uiSize world units of margin
    /// above and below the centered map.
    /// </summary>
    public float uiSize;
    /// <summary>
    /// Set once Start has run; Update does nothing until then.
    /// </summary>
    public bool started = false;

    public enum TERRAIN_TYPE
    {
        TERRAIN_NORMAL = 0,
        TERRAIN_4INTERSECT,
        TERRAIN_UPDOWN,
        TERRAIN_LEFTRIGHT,
        TERRAIN_LEFTUP,
        TERRAIN_UPRIGHT,
        TERRAIN_RIGHTDOWN,
        TERRAIN_DOWNLEFT,
    };
    public List<TERRAIN_TYPE> terrainTypeEnum = new List<TERRAIN_TYPE>();
    public List<GameObject> terrainTypePrefab = new List<GameObject>();
    Dictionary<TERRAIN_TYPE, GameObject> terrainType = new Dictionary<TERRAIN_TYPE, GameObject>();

    /// <summary>
    /// Maps a wave number to the enemy prefab names whose last row in the wave text has that
    /// number; their pooled objects are released after that wave ends.
    /// </summary>
    Dictionary<sbyte, List<string>> toRelease = new Dictionary<sbyte, List<string>>();
    /// <summary>
    /// 1-based; getWaveData turns it into a list position.
    /// </summary>
    public sbyte numWave = 1;

    public WaveData currentWaveData;
    public List<WaveData> waveData = new List<WaveData> ();
    public bool isLastWave;

    /// <summary>
    /// True during the countdown before a wave; the first wave starts resting with a 10 second
    /// timer.
    /// </summary>
    bool isResting = true;

    /// <summary>
    /// Set when every spawn list of the current wave has finished; it stops further spawning and is
    /// the only state in which nextWave acts.
    /// </summary>
    bool isPausedBetweenWave = false;
    float waveRemainTimer;

    public SpriteFont waveText;
    SpriteFont waveRestText;
    Renderer waveRestTextRender;
    GameObject waveRest;

    /// <summary>
    /// Stage-wide flags, so at most one GoldRunner and one Dragon are added across all waves.
    /// </summary>
    bool isGoldrunnerCreated = false;
    bool isDragonCreated = false;

    /// <summary>
    /// Installed routing table, holding the weight and candidate next cells of each cell that can
    /// reach an end cell; only buildPath replaces it.
    /// </summary>
    private Dictionary<Cell, CellWeight> _cellsWeight = new Dictionary<Cell, CellWeight>();

    public TextAsset bgTextureSize;
    /// <summary>
    /// Static, so the size table is parsed once and reused by later instances.
    /// </summary>
    static Dictionary<string, float> bgTextureHeight=null;
    void Start()
    {
        if (bgTextureHeight == null)
        {
            bgTextureHeight = new Dictionary<string, float> ();
            // Each line is "name:height"; parsed once and shared by all instances through the
            // static field. Empty lines (a trailing newline) are skipped.
            string[] lines = bgTextureSize.text.Split (new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            foreach(string line in lines)
            {
                string[] parts = line.Split (':');
                // A line without a colon, or a name listed twice, throws here.
                bgTextureHeight.Add (parts [0], Convert.ToSingle (parts [1]));
            }
        }
        started = true;
        string mapData = stageDataName == null ? Singleton<SceneParameter>.instance.getString("mapData", "ERROR") : stageDataName.text;

        // Replace mockup bg
        GameObject bgCell = GameObject.Find ("BG");
        string textureName = "MapBG/"+Singleton<SceneParameter>.instance.getString("bgName", "1-6");
        Texture2D bgTexture = Resources.Load (textureName) as Texture2D;

        // Scales the texture so its drawn height matches the height listed for it in the size
        // table; a 1024-pixel texture listed as 512 gets scale 0.5. A name missing from the table
        // throws.
        float bgScale = bgTextureHeight [Singleton<SceneParameter>.instance.getString("bgName", "1-6")] / bgTexture.height;
        NewSprite mockupBGS = bgCell.GetComponent<NewSprite>();
        mockupBGS.autoRefresh = false;
        mockupBGS.scaleX = bgScale;
        mockupBGS.scaleY = bgScale;
        mockupBGS.autoRefresh = true;
        mockupBGS.setTexture (bgTexture);
        // END: Replace mockup bg

        // Spawn cells
        string[] cellLines = mapData.Split('\n');

        float cw = cellWidth;
        float ch = cellHeight;
        // Upper-left point of screen snapped to grid
        Vector3 screen = new Vector3(0f,0f,0f);

        // overridePosY relies on the map text ending with a newline: 8 split entries mean 7 rows
        // and a height of 7 × 89 = 623, and the cells array is sized with the same Length − 1.
        float overridePosX= 0f;
        // Bottom point of screen snapped to grid
        float overridePosY = ch * (cellLines.Length - 1);

        // Camera size stuff
        float devRatio = 0f;
        float screenRatio = 0f;
        float maxSizefit = 0f;
        float finalSizefit = 0f;
        float screenHeightRatio=0f;
        // Numbers to push camera so it snap to left and right
        float screenOffsetX = 0f;
        float screenOffsetY = 0f;

        // Each enum entry is paired with the prefab at the same position, so the two lists must
        // have the same length.
        if(terrainTypeEnum.Count != terrainTypePrefab.Count){
            throw new Exception("ENUM count is not same as PREFAB count");
        }
        for(int i=0;i<terrainTypeEnum.Count;++i){
            terrainType[terrainTypeEnum[i]] = terrainTypePrefab[i];
        }

        // Loop from middle of tile
        for (int cellLineCount = 0; cellLineCount < cellLines.Length ; ++cellLineCount)
        {
            // Blank entries, such as the one after the trailing newline, are skipped and leave
            // their row of cells unfilled.
            if(cellLines[cellLineCount] == "\n" 
               || cellLines[cellLineCount] == "\r\n"
               || cellLines[cellLineCount].Length == 0
              ){
                continue;
            }
            // Get data
            string cellLine = cellLines[cellLineCount];
            // Split to get every cell in this line
            string[] cellInLine = cellLine.Split ('\t');

            // Instantiate cells array when they start again
            if (cells == null)
                cells = new Cell[cellLines.Length - 1,cellInLine.Length];

            // Runs only for the first non-empty line, because overridePosX becomes the map width
            // there; that line's column count sets the width of the whole grid.
            if (overridePosX == 0f)
            {
                overridePosX = cw * cellInLine.Length;
                // Each ratio is the world units per screen pixel needed to fit the map along that
                // axis; the larger wins so the whole map fits, and sizefit below equals it.
                devRatio = overridePosX / Screen.width;
                screenRatio = overridePosY / Screen.height;
                maxSizefit = devRatio > screenRatio ? devRatio : screenRatio;
                float sizefit = 1 + (maxSizefit - 1);

                // Orthographic size is half the visible height: a 10 by 7 map (890 × 623) on a
                // 1280 × 720 screen gives ratios 0.695 and 0.865, so camHeight = 720 × 0.865 / 2 =
                // 311.5, and a uiSize of 50 makes it 361.5.
                float camHeight = Screen.height*sizefit/2;
                screenHeightRatio = camHeight + uiSize;
                Camera.main.orthographicSize = screenHeightRatio;

                // Converted to world units per screen pixel: 361.5 / 360 ≈ 1.004, so the view
                // spans about 1285 by 723 world units.
                screenHeightRatio /= Screen.height / 2f;

                // World position of the top-left screen pixel; cells are laid out rightward and
                // downward from here.
                screen = (Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)));

                float screenToCameraYSize = screenHeightRatio * Screen.height;
                float screenToCameraXSize = screenHeightRatio * Screen.width;

                // Half of the spare width and height, which centers the map in the view: (1285 −
                // 890) / 2 ≈ 198 to the right and (623 − 723) / 2 = −50, i.e. 50 down.
                screenOffsetX = -(overridePosX - screenToCameraXSize) / 2;
                screenOffsetY = (overridePosY - screenToCameraYSize) / 2;
            }

            // Instantiate cells and assign in array
            for (int cellXCount = 0; cellXCount < cellInLine.Length; ++cellXCount)
            {
                // A token is a type number, optionally followed by an underscore and blocked
                // directions; "2_ns" is type 2 with north and south closed.
                string[] celltile = cellInLine[cellXCount].Split('_');
                int cellType = Convert.ToInt32(celltile[0]);

                // Instantiate
                GameObject cellObject = 	(GameObject)GameObject.Instantiate(cellList[cellType]);
                cells[cellLineCount, cellXCount] = cellObject.GetComponent <Cell>();
                var cell = cellObject.GetComponent<Cell>();
                cell.setCellIndex (cellXCount, cellLineCount);

                // Assign tile type here
                cell.type = (CellType)cellType;

                // NESW
                if(cellType == (int)CellType.ENDPOINT || cellType == (int)CellType.PATH || cellType == (int)CellType.SPAWNPOINT){
                    // Blocked letters are read only for end, path and spawn cells;
                    // getAdjacencyCell looks for lowercase n, e, s and w using Exists, which
                    // ignores the order of the letters.
                    if (celltile.Count () > 1) {
                        // MUST ORDERED AS N E S W
                        string blocked = celltile [1];
                        foreach(char c in blocked){
                            cell.blockedPath.Add (c);
                        }

                    }
                }

                // Set position
                int positionX = Mathf.RoundToInt(screen.x + cellXCount * cw + (cw / 2) + screenOffsetX);
                int positionY = Mathf.RoundToInt(screen.y - (cellLineCount * ch + (ch / 2))  + screenOffsetY);
                cellObject.transform.position = new Vector3(positionX, positionY, 0);

                // Assign heart point to end point
                if (cellType == (int)CellType.ENDPOINT)
                {
                    endPoint.Add(cellObject.GetComponent<Cell>());
                    var endPointPlane = cellObject.GetComponent<exSprite>();
                    endPointPlane.changeSprite("heartPoint");
                    endPointPlane.offset = Vector2.zero;
                }

                // Add spawn point
                if (cellType == (int)CellType.SPAWNPOINT)
                {
                    spawnPoints.Add (cellObject.GetComponent<Cell>());
                }

                cellObject.name = "Cell_" + cellXCount + "_" + cellLineCount;
            }
        }
        Singleton<PinchZoom>.instance.bg = bgCell.GetComponent<NewSprite>();

        // If any walkable cell in the loaded map has no route to an end cell, tryPath fails here
        // and cellsWeight stays empty.
        buildPath();
        startSpawn();
        refreshWaveText();
    }

    /// <summary>
    /// Parses the wave text into waveData, one WaveData per run of consecutive rows that share a
    /// wave number, each holding one SpawnPointData per spawn point used. Rows are kept only when
    /// their difficulty mask has the current difficulty's bit set. Bonus enemies are rolled as each
    /// wave starts and are inserted when that wave is closed. It also applies the stage property
    /// line and builds toRelease.
    /// </summary>
    void startSpawn()
    {
        waveRestText = GameObject.Find("waveRestTimeText").GetComponent<SpriteFont>();
        waveRestTextRender = GameObject.Find("waveRestTimeText").renderer;
        waveRest = GameObject.Find("waveRestTime");

        string waveData = waveDataTxt == null ? Singleton<SceneParameter>.instance.getString("waveData", "ERROR") : waveDataTxt.text;

        // Difficulty level n maps to bit n: at difficulty 2 the mask is 4, so a row marked 5
        // (binary 101) is kept and a row marked 2 is skipped.
        int diffMult = 1 << (int)Singleton<StageManager>.instance.difficulty;

        Dictionary<string, sbyte> toReleaseList = new Dictionary<string, sbyte> ();

        if (waveData.Length > 0)
        {
            int waveNum = 0;
            string[] lines = waveData.Split('\n');

            WaveData waveDataBuilder = null;
            Dictionary<int, WaveData.SpawnPointData> spawnPoint = new Dictionary<int, WaveData.SpawnPointData>();

            bool containsGoldRunner = false;
            bool containsDragon = false;

            foreach (string line in lines)
            {
                if(line == "\n" || line == "\r\n" || line.Length == 0 || line[0] == '#'){
                    // Comment
                    continue;
                }
                // A '!' line sets stage values: start money scaled by the player's start mana
                // multiplier, stage gold, and an optional difficulty multiplier that defaults to
                // 1.
                if (line [0] == '!') {
                    // Property of stage
                    string property = line.Substring (1);
                    string[] propertySplit = property.Split ('\t');

                    Singleton<StageManager>.instance.money = Convert.ToInt32(propertySplit [0]) * Singleton<StageManager>.instance.playerItemData.startManaMultiplier;
                    Singleton<StageManager>.instance.stageGold = Convert.ToInt32(propertySplit [1]);

                    Singleton<StageManager>.instance.stageDifficultyMultiplier = propertySplit.Count() > 2 ? Convert.ToSingle(propertySplit[2]) : 1f;
                } else {
                    // A wave row holds ten tab-separated fields: wave, spawn point, enemy name,
                    // level, element, seconds between spawns, count, difficulty mask, money and
                    // enemy class.
                    string[] wave = line.Split ('\t');

                    sbyte currentWaveNum = Convert.ToSByte (wave [0]);
                    sbyte spawnPointNum = Convert.ToSByte (wave [1]);
                    string enemyName = wave [2];
                    short level = Convert.ToInt16 (wave [3]);
                    Element element = (wave[4]).getElement();
                    float timerEachWave = Convert.ToSingle (wave [5]);
                    sbyte num = Convert.ToSByte (wave [6]);
                    sbyte difficultyAvailable = Convert.ToSByte (wave [7]);
                    short money = Convert.ToInt16 (wave [8]);

                    sbyte enemyClass = Convert.ToSByte(wave[9]);

                    // Recorded before the difficulty filter, so each name ends up keyed to the
                    // last wave that lists it, even for rows skipped at this difficulty.
                    toReleaseList [enemyName] = currentWaveNum;

                    if ((difficultyAvailable & diffMult) == 0) {
                        continue;
                    }

                    // A change in wave number closes the wave being built and starts a new one, so
                    // a number that reappears later starts another WaveData. On the first row
                    // waveNum is 0 and spawnPoint is empty, so nothing is added to the still-null
                    // builder.
                    if (waveNum != currentWaveNum) {

                        // containsGoldRunner was rolled when the wave now being closed started.
                        if (containsGoldRunner && !isGoldrunnerCreated) {
                            isGoldrunnerCreated = true;

                            // The int overload of Random.Range excludes the upper bound, so this
                            // picks 0 to Count − 1; when the wave's spawn points aren't numbered
                            // from 0 without gaps, the chosen slot can be new and gets an empty
                            // list.
                            int rndSpawnSlot = UnityEngine.Random.Range(0, spawnPoint.Count);
                            byte highestLevel = 0;
                            foreach (var sp in spawnPoint) {
                                foreach (var edata in sp.Value.enemyData) {
                                    highestLevel = (byte)Mathf.Max (highestLevel, edata.level);
                                }
                            }

                            if (!spawnPoint.ContainsKey (rndSpawnSlot)) {
                                spawnPoint [rndSpawnSlot] = new WaveData.SpawnPointData (rndSpawnSlot);
                            }
                            // The insert position is random within the slot's existing sets; an
                            // empty list gives 0.
                            int rndSet = UnityEngine.Random.Range (0, spawnPoint [rndSpawnSlot].enemyData.Count);
                            // GoldRunner level is twice the highest value in the wave's level
                            // field; with a highest of 7 it gets 14.
                            WaveData.SpawnPointData.EnemyData goldRunnerData = new WaveData.SpawnPointData.EnemyData ("GoldRunner", 
                                (short)(highestLevel * 2), 
                                highestLevel, 
                                1, 
                                1.0f, 
                                Element.FORCE, 
                                EnemyClass.MINIBOSS, 0);
                                
                            spawnPoint [rndSpawnSlot].enemyData.Insert (rndSet, goldRunnerData);

                            // Keyed to currentWaveNum, the wave now starting, which is one after
                            // the wave that receives the GoldRunner.
                            toReleaseList ["GoldRunner"] = currentWaveNum;
                        }

                        // A Dragon is added only to a wave that has no BOSS-class enemy yet; when
                        // it is skipped, isDragonCreated stays false and a later wave can still
                        // get one.
                        if (containsDragon && !isDragonCreated) {
                            bool alreadyHasBoss = false;

                            foreach (var sp in spawnPoint) {
                                foreach (var edata in sp.Value.enemyData) {
                                    if (edata.enemyClass == EnemyClass.BOSS) {
                                        alreadyHasBoss = true;
                                    }
                                }
                            }

                            if (!alreadyHasBoss) {
                                isDragonCreated = true;

                                int rndSpawnSlot = UnityEngine.Random.Range(0, spawnPoint.Count);
                                byte highestLevel = 0;
                                foreach (var sp in spawnPoint) {
                                    foreach (var edata in sp.Value.enemyData) {
                                        highestLevel = (byte)Mathf.Max (highestLevel, edata.level);
                                    }
                                }

                                if (!spawnPoint.ContainsKey (rndSpawnSlot)) {
                                    spawnPoint [rndSpawnSlot] = new WaveData.SpawnPointData (rndSpawnSlot);
                                }
                                // Level is 1.3 times the highest level, truncated: 10 gives 13 and
                                // 7 gives 9; its money value is the highest level itself.
                                WaveData.SpawnPointData.EnemyData dragonData = new WaveData.SpawnPointData.EnemyData ("Dragon", 
                                    (short)(highestLevel * 1.3f), 
                                    highestLevel, 
                                    1, 
                                    1.0f, 
                                    Element.FORCE, 
                                    EnemyClass.BOSS, 0);
                                
                                spawnPoint [rndSpawnSlot].enemyData.Insert (UnityEngine.Random.Range (0, spawnPoint [rndSpawnSlot].enemyData.Count), dragonData);

                                toReleaseList ["Dragon"] = currentWaveNum;
                            }
                        }

                        // Moves the closed wave's spawn lists into its WaveData; clearing the
                        // dictionary starts the new wave with no lists.
                        foreach (var sp in spawnPoint.Values) {
                            waveDataBuilder.spawnPointData.Add (sp);
                        }
                        spawnPoint.Clear ();

                        waveDataBuilder = new WaveData ();
                        this.waveData.Add (waveDataBuilder);
                        waveNum = currentWaveNum;

                        // Bonus chances are rolled once per wave, as it starts; a chance of 1
                        // always passes.
                        containsGoldRunner = UnityEngine.Random.Range(0f, 1f) <= Singleton<StageManager>.instance.playerItemData.goldRunnerChance ? true : false;
                        containsDragon = UnityEngine.Random.Range(0f, 1f) <= Singleton<StageManager>.instance.playerItemData.dragonChance ? true : false;
                    }
                    if (!spawnPoint.ContainsKey (spawnPointNum)) {
                        spawnPoint [spawnPointNum] = new WaveData.SpawnPointData (spawnPointNum);
                    }

                    // Lives lost at the end point; ManaRunner always takes 0, others class + 1.
                    sbyte lifeToReduce = enemyName == "ManaRunner" ? (sbyte)0 : (sbyte)(enemyClass + 1);
                    // Each row becomes one set, and a spawn point works through its sets in row
                    // order.
                    spawnPoint [spawnPointNum].enemyData.Add (new WaveData.SpawnPointData.EnemyData (enemyName, level, money, num, timerEachWave, element, (EnemyClass)enemyClass, lifeToReduce));
                }
            }

            // The final wave has no later row to close it, so it is closed here.
            if (spawnPoint.Count > 0) {
                foreach (var sp in spawnPoint.Values) {
                    waveDataBuilder.spawnPointData.Add (sp);
                }
            }

            // Inverts name → last wave into wave → names; two names both last seen in wave 3 give
            // toRelease[3] holding both.
            foreach (var entry in toReleaseList){
                if (!toRelease.ContainsKey (entry.Value)) {
                    toRelease [entry.Value] = new List<string> ();
                }
                toRelease [entry.Value].Add (entry.Key);
            }
        }

        // Only the first wave rests for a fixed 10 seconds; later rests use the time passed to
        // nextWave.
        waveRemainTimer = 10.0f;
        currentWaveData = getWaveData (numWave);
        // getWaveData returns null past the end, which marks the last wave.
        isLastWave = (getWaveData (numWave+1) == null);
    }

    // Check whether a path still exists when this cell is blocked
    public bool prepareTryPath(Cell change){
        // Sets the cell's type to NONE so movable rejects it, runs the full search, then restores
        // the type; cellsWeight is left unchanged whatever the result.
        CellType prev = change.type;
        change.type = CellType.NONE;

        Dictionary<Cell, CellWeight> tmpCellsWeight;

        bool result = tryPath (out tmpCellsWeight);
        change.type = prev;

        return result;
    }

    private Dictionary<Cell, CellWeight> cellsWeight {
        get {
            return _cellsWeight;
        }
        set {
            _cellsWeight = value;
        }
    }

    public List<Cell> cellsWithTower = new List<Cell>();

    /// <summary>
    /// Computes a fresh routing table without touching cellsWeight. First, each cell next to a
    /// tower cell has its towerWeight raised by one per such tower, so a cell beside two towers
    /// gets 2. Then a breadth-first search spreads from all end cells through walkable neighbours,
    /// and each addPath call passes a weight one more than that of the cell it came from.
    /// </summary>
    private Dictionary<Cell, CellWeight> genCellWeight(){
        Dictionary<Cell, CellWeight> tmpCellsWeight = new Dictionary<Cell, CellWeight> ();

        foreach (var cell in cellsWithTower) {
            var adjs = getAdjacencyCell (cell);
            // Directions blocked on the tower cell itself are not counted.
            foreach (Cell obj in adjs.Where(arg => arg != null)) {
                if (!tmpCellsWeight.ContainsKey (obj)) {
                    tmpCellsWeight [obj] = new CellWeight (obj);
                }
                CellWeight wt = tmpCellsWeight [obj];
                tmpCellsWeight [obj].towerWeight = wt.towerWeight + 1;
            }
        }

        // Path going to endpoint, should calculate ALL path
        //---------------------------//
        var list = new List<Cell> (endPoint);
        // history holds every cell ever queued, so each cell is expanded once even when several
        // neighbours reach it.
        var history = new List<Cell> (list);

        // Add every endpoint to cellsWeight
        foreach (Cell end in list) {
            if (!tmpCellsWeight.ContainsKey (end)) {
                tmpCellsWeight [end] = new CellWeight(end);
            }
        }

        while (list.Count > 0) {
            Cell bfs = list [0];
            list.RemoveAt (0);

            // Get the weight of current cell
            if (!tmpCellsWeight.ContainsKey (bfs)) {
                tmpCellsWeight [bfs] = new CellWeight(bfs);
            }
            int cellWght = tmpCellsWeight [bfs].weight;

            // End cells and tower cells aren't movable, so the search never passes through them;
            // blocked directions are those of the cell being expanded.
            var adjs = getAdjacencyCell (bfs);

            // Filter movable cell
            foreach (Cell adjCell in adjs.Where (obj => obj != null && movable (obj))) {
                var adjBfs = adjCell;
                if (!tmpCellsWeight.ContainsKey (adjBfs)) {
                    tmpCellsWeight [adjBfs] = new CellWeight (adjBfs);
                }
                CellWeight wt = tmpCellsWeight [adjBfs];
                // addPath is called for every walkable neighbour, including ones already queued,
                // so a cell is offered each adjacent step toward an end cell and not just the
                // first one found.
                wt.addPath (tmpCellsWeight [bfs], cellWght + 1);
                // Don't add cells already weighted in
                if (!history.Exists (obj => obj == adjBfs)) {
                    list.Add (adjBfs);
                    history.Add (adjBfs);
                }
            }
        }

        //---------------------------//

        // Run check again to remove all nextCell == null
        // Because we can't remove them in select loop
        var removeList = new List<Cell> ();
        // getNextCell returns null for every cell dropped here.
        foreach (var obj in tmpCellsWeight.Where(arg => arg.Value.nextCell == null)) {
            removeList.Add (obj.Key);
        }
        foreach (var remove_obj in removeList) {
            tmpCellsWeight.Remove (remove_obj);
        }

        foreach (var weight in tmpCellsWeight.Values) {
            weight.sort ();
        }

        return tmpCellsWeight;
    }

    /// <summary>
    /// Builds a table and reports whether every walkable cell has a next step in it; the table is
    /// handed back even when the result is false.
    /// </summary>
    public bool tryPath(out Dictionary<Cell, CellWeight> tmpCellsWeight){
        tmpCellsWeight = genCellWeight ();

        // Every movable cell must lead somewhere
        bool pathFound = true;
        foreach (Cell cell in cells) {
            if (movable (cell)) {
                bool isEndpoint = cell.type == CellType.ENDPOINT;
                Cell nextCell = getNextCell(cell, tmpCellsWeight);
                if ((!isEndpoint) && nextCell == null) {
                    pathFound = false;
                    break;
                }
            }
        }
        return pathFound;
    }

    /// <summary>
    /// Installs the new table only when the search succeeds; otherwise the previous table stays in
    /// use. EnemyManager is told to update in both cases.
    /// </summary>
    public void buildPath(){
        Dictionary<Cell, CellWeight> tmpCellsWeight;
        if (tryPath (out tmpCellsWeight)) {
            cellsWeight = tmpCellsWeight;
        }

        Singleton<EnemyManager>.instance.updatePath ();
    }

    /// <summary>
    /// Orders by weight, highest first: comparing weight 3 with weight 5 returns 1, so 5 sorts
    /// ahead of 3.
    /// </summary>
    public static int sortCellByLength(CellWeight a, CellWeight b)
    {
        if (a.weight < b.weight)
        {
            return 1;
        }
        else if (a.weight > b.weight)
        {
            return -1;
        }
        return 0;
    }

    /// <summary>
    /// Only path and spawn cells can be walked; end cells are reached but never crossed, and the
    /// NONE type set by prepareTryPath is not walkable.
    /// </summary>
    public bool movable(Cell c)
    {
        return c.type == CellType.PATH || c.type == CellType.SPAWNPOINT;
    }

    private Cell getCellByIndex(int x, int y)
    {
        // cells is [row, column], so y is checked against dimension 0 and x against dimension 1;
        // an index that fails either check gives null.
        if (((y).isInLength(cells.GetLength(0) - 1, 0)) &&
            ((x).isInLength(cells.GetLength(1) - 1, 0)))
        {
            return cells[y, x];
        }
        return null;
    }

    public TowerBase getTowerBaseByIndex(int x, int y)
    {
        var cell = getCellByIndex(x, y);
        if (cell != null){
            return cell.towerBase;
        }
        return null;
    }

    /// <summary>
    /// Uses the installed table; null means the cell has no entry there.
    /// </summary>
    public Cell getNextCell(Cell current)
    {
        return getNextCell (current, this.cellsWeight);
    }

    private Cell getNextCell(Cell current, Dictionary<Cell, CellWeight> list)
    {
        if (list.ContainsKey(current))
        {
            // A cell of type ENDPOINT returns itself instead of its stored next cell, but only
            // when it has an entry in the table.
            if (current.type == CellType.ENDPOINT)
            {
                return current;
            }
            return list[current].nextCell;
        }
        return null;
    }

    /// <summary>
    /// Drives the current wave each frame, with elapsed time scaled by gameSpeed: it counts down
    /// the rest period, then advances each spawn point's timer and releases that point's next enemy
    /// once the timer passes the set's interval. Nothing runs before Start finishes or after the
    /// stage ends.
    /// </summary>
    void Update()
    {
        if (started && !Singleton<StageManager>.instance.isEnded)
        {
            // Resting
            if (isResting)
            {
                waveRemainTimer -= Time.deltaTime * Singleton<StageManager>.instance.gameSpeed;
                if (waveRemainTimer <= 0)
                {
                    isResting = false;
                    waveRestTextRender.enabled = false;
                    waveRest.SetActive(false);

                    foreach (var spawn in currentWaveData.spawnPointData)
                    {
                        // Presetting the timer to the first set's interval makes the first enemy
                        // appear on the next frame, because spawning needs the timer to be
                        // strictly above the interval.
                        spawn.timer = spawn.enemyData[spawn.currentSet].timerEachWave;
                    }
                }
                else
                {
                    // Rounded up, so 3.2 seconds left shows as 4.
                    waveRestText.text = string.Format(Extension.fromStringTable("main.waveStart"), Mathf.CeilToInt(waveRemainTimer));
                }
            }
            else
            {
                bool isCompletedSpawn = false;
                foreach (WaveData.SpawnPointData spawn in currentWaveData.spawnPointData)
                {
                    if (spawn.isThisListCompleted)
                    {
                        continue;
                    }
                    spawn.timer += Time.deltaTime * Singleton<StageManager>.instance.gameSpeed;

                    // At most one enemy per spawn point per frame; subtracting the interval keeps
                    // the remainder, so with an interval of 1.0 a timer of 1.3 spawns and leaves
                    // 0.3.
                    if (spawn.timer > spawn.enemyData[spawn.currentSet].timerEachWave && !isPausedBetweenWave)
                    {
                        spawn.timer -= spawn.enemyData[spawn.currentSet].timerEachWave;
                        GameObject spawnObject = (GameObject)Resources.Load("prefab/Enemy/" + spawn.enemyData[spawn.currentSet].enemyName, typeof(GameObject));
                        var spawnedObject = spawnObject.requestFromPool();
                        var enemy = spawnedObject.GetComponent<Enemy>();

                        // Randomize elemental force
                        Element selectedElement = spawn.enemyData[spawn.currentSet].element;
                        // Special element values are resolved per enemy at spawn time, so enemies
                        // of one set can differ; the AUTOSTRONG variants ask TowerManager using
                        // different measures.
                        if (selectedElement == Element.RANDOM) {
                            selectedElement = Extension.getRandomElement ();
                        }
                        else if (selectedElement == Element.AUTOSTRONG) {
                            selectedElement = Singleton<TowerManager>.instance.getStrongElement (TowerManager.STRONG_ELEMENT_TYPE.NUMTOWER);
                        }
                        else if (selectedElement == Element.AUTOSTRONGLV) {
                            selectedElement = Singleton<TowerManager>.instance.getStrongElement (TowerManager.STRONG_ELEMENT_TYPE.TOWERLEVEL);
                        }
                        else if (selectedElement == Element.AUTOSTRONGDATA) {
                            selectedElement = Singleton<TowerManager>.instance.getStrongElement (TowerManager.STRONG_ELEMENT_TYPE.TOWERDATA);
                        }
                        else if (selectedElement == Element.AUTOSTRONGWEIGHT) {
                            selectedElement = Singleton<TowerManager>.instance.getStrongElement (TowerManager.STRONG_ELEMENT_TYPE.TOWERWEIGHT);
                        }

                        // numSpawnPoint indexes spawnPoints, the spawn cells in map order, and the
                        // enemy starts at that cell's position.
                        enemy.setData(spawnPoints[spawn.numSpawnPoint], 
                            selectedElement,
                            spawn.enemyData[spawn.currentSet].level, 
                            spawn.enemyData[spawn.currentSet].money, 
                            spawnPoints[spawn.numSpawnPoint].transform.position, spawn.enemyData[spawn.currentSet].enemyClass, spawn.enemyData[spawn.currentSet].lifeToReduce);
                        spawnedObject.name = "Wave " + numWave + " Set " + spawn.currentSet + " Point " + spawn.numSpawnPoint + " Num " + spawn.enemyData[spawn.currentSet].currentNum;
                        spawn.enemyData[spawn.currentSet].currentNum++;

                        // After num spawns the set's counter goes back to 0 and the point moves on
                        // to its next set; after its last set the point is marked done.
                        if (spawn.enemyData[spawn.currentSet].currentNum == spawn.enemyData[spawn.currentSet].num)
                        {
                            spawn.enemyData[spawn.currentSet].currentNum = 0;

                            if (spawn.currentSet == spawn.enemyData.Count - 1)
                            {
                                spawn.isThisListCompleted = true;
                                isCompletedSpawn = true;
                            }
                            else
                            {
                                spawn.currentSet++;
                            }
                        }
                    }

                    // Once every spawn point of the wave is done, spawning stops and nextWave can
                    // advance.
                    if (isCompletedSpawn)
                    {
                        if (!currentWaveData.spawnPointData.Exists(obj => obj.isThisListCompleted == false))
                        {
                            isPausedBetweenWave = true;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// All handlers share the ref flag, so each sees the value left by the handlers invoked before
    /// it, and the caller of onCellClick gets the final value.
    /// </summary>
    public delegate void ClickCellFunc(Cell c, ref bool isClickable);
    event ClickCellFunc clickCellFunc;
    public void registerCellClick(ClickCellFunc c){
        clickCellFunc += c;
    }
    public void unregisterCellClick(ClickCellFunc c){
        clickCellFunc -= c;
    }
    /// <summary>
    /// With no handlers registered, isClickable comes back exactly as the caller passed it.
    /// </summary>
    public void onCellClick(Cell c, ref bool isClickable){
        if (clickCellFunc != null){
            clickCellFunc (c, ref isClickable);
        }
    }

    /// <summary>
    /// Exchanges the towers on two cells, either of which may be empty. Each tower moves to the
    /// other cell's position; a moved tower gets a TowerSwapStunEffect built from 5 × its teleport
    /// stun multiplier and the cell it came from. Adjacency is then refreshed for the moved towers
    /// and for every tower next to either cell.
    /// </summary>
    public void swapTower(Cell c1, Cell c2)
    {
        var tower1 = c1.tower;
        var tower2 = c2.tower;

        var newPos1 = c1.transform.position;
        var newPos2 = c2.transform.position;

        if (tower1 != null)
        {
            tower1.transform.position = newPos2;
            tower1.GetComponent<LayerAutoSortY>().updateLayer();
        }

        if (tower2 != null)
        {
            tower2.transform.position = newPos1;
            tower2.GetComponent<LayerAutoSortY>().updateLayer();
        }

        // Neighbours are gathered while each cell still holds its old tower; the set keeps a tower
        // next to both cells only once, so it refreshes once.
        HashSet<TowerBase> toRegenerate = new HashSet<TowerBase> ();

        foreach(var obj in c1.getAdjacencyTower()){
            toRegenerate.Add (obj);
        }

        foreach(var obj in c2.getAdjacencyTower()){
            toRegenerate.Add (obj);
        }

        c2.tower = tower1;
        c1.tower = tower2;

        if(tower1 != null){
            c2.towerBase.applyEffect(new TowerSwapStunEffect (5 * c2.towerBase.itemData.teleportStunMultiplier, c1));
            c2.towerBase.layer.dirty = true;
            c2.towerBase.removeAdjacencyHybrid();
            toRegenerate.Add (c2.towerBase);
        }

        if(tower2 != null){
            c1.towerBase.applyEffect(new TowerSwapStunEffect (5 * c1.towerBase.itemData.teleportStunMultiplier, c2));
            c1.towerBase.layer.dirty = true;
            c1.towerBase.removeAdjacencyHybrid();
            toRegenerate.Add (c1.towerBase);
        }

        foreach (var obj in toRegenerate.Where(arg => arg != null)) {
            obj.refreshAdjacency ();
        }
    }

    /// <summary>
    /// (x, y) offsets in N, E, S, W order; north is y − 1 because row 0 is the top of the map.
    /// </summary>
    readonly int[,] AdjacencyIndex= new int[,] { {0, -1}, {1, 0}, {0, 1}, {-1,0} };
    readonly char[] AdjacencyBlock = new char[] { 'n', 'e', 's', 'w' };
    /// <summary>
    /// Returns four slots in N, E, S, W order; a slot is null when that direction is blocked on the
    /// current cell or leaves the grid, so callers must skip nulls.
    /// </summary>
    public Cell[] getAdjacencyCell(Cell current)
    {
        Cell[] adjacency = new Cell[4];

        for (int i = 0; i < 4; ++i)
        {
            // Check direction before checking grid
            if (current.blockedPath.Exists (obj => obj == AdjacencyBlock [i])) {
                continue;
            }

            Cell cell = getCellByIndex (current.getCellIndexX () + AdjacencyIndex [i, 0], current.getCellIndexY () + AdjacencyIndex [i, 1]);
            if (cell != null)
            {
                adjacency [i] = cell;
            }
        }

        return adjacency;
    }

    /// <summary>
    /// The parameter hides the field, so it keeps the number of the wave that just ended even
    /// though nextWave increments numWave right after starting this coroutine.
    /// </summary>
    IEnumerator waitDestroyEnemy(sbyte numWave)
    {
        yield return new WaitForSeconds(0.5f);
        if (toRelease.ContainsKey(numWave))
        {
            foreach (var enemyName in toRelease[numWave])
            {
                Singleton<Pool>.instance.releaseAllType((GameObject)Resources.Load("prefab/Enemy/"+ enemyName));
            }
        }
    }

    /// <summary>
    /// Acts only after all spawning for the wave has finished. If more waves remain, it releases
    /// the finished wave's pooled enemy types after a short delay, advances numWave, starts a rest
    /// of restTime seconds and resets every spawn point's progress; after the last wave it goes to
    /// the summary.
    /// </summary>
    public void nextWave(float restTime)
    {
        if (isPausedBetweenWave)
        {
            if (!isLastWave)
            {
                isPausedBetweenWave = false;
                if(toRelease.ContainsKey(numWave))
                {
                    StartCoroutine(waitDestroyEnemy(numWave));
                }
                ++numWave;
                currentWaveData = getWaveData(numWave);
                isLastWave = (getWaveData (numWave + 1) == null);

                isResting = true;
                waveRemainTimer = restTime;
                // A Unity object tests false when it is missing or destroyed, so the rest display
                // is shown again only if it still exists.
                if (waveRestTextRender)
                {
                    waveRestTextRender.enabled = true;
                    waveRest.SetActive(true);
                }
                foreach (var spawn in currentWaveData.spawnPointData.Where(arg => arg != null))
                {
                    spawn.timer = 0;
                    spawn.currentSet = 0;
                    spawn.isThisListCompleted = false;
                }
                refreshWaveText();
            }
            else
            {
                Singleton<StageManager>.instance.goToSummary(1);
            }
        }
    }

    /// <summary>
    /// Wave numbers are 1-based positions in waveData, in file order, whatever numbers the wave
    /// text uses; past the end this returns null.
    /// </summary>
    public WaveData getWaveData(int wave)
    {
        if (wave <= waveData.Count)
        {
            return waveData[wave-1];
        }
        return null;
    }

    public void refreshWaveText()
    {
        // Shows the current wave over the total, e.g. "WAVE 3/10".
        waveText.text = "WAVE "+numWave+"/"+ waveData.Count;
    }
}
