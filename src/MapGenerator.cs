/*
 * Lays out a dungeon on a square grid of MapNode cells, then creates room prefabs, minimap sprites
 * and door links for it. Start allocates the grid, wires each cell to its four neighbours and
 * seeds the start room. GenerateMap then wipes the previous layout and grows randomly sized rooms
 * out of open edges. It attaches a one-cell final room next to the farthest cell, tries to seal
 * leftover openings with closing and small rooms, and finally spawns and links the prefabs. The
 * phases share usedNodes (occupied cells), posibleDoors (candidate edges), currentDoor and
 * currentNodes (the room being built), and the id counter that numbers rooms. Every decision reads
 * or writes the DoorStates of cell edges, with indices 0/1 and 2/3 treated as opposite sides.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System;

/// <summary>
/// Reached through SemiSingleton. Start must run before GenerateMap, because the working lists, the
/// grid rows and the start room are set up there.
/// </summary>
public class MapGenerator : SemiSingleton<MapGenerator>
{
    [Header("Design variables")]
    public Color col_initRoom;
    public Color col_endRoom;
    public Sprite sp_initRoom;
    public Sprite sp_endRoom;

    [Header("Programmer variables")]
    public Transform minimap;
    public GameObject minimapRoomPrefab;
    public GameObject doorSprite;
    public GameObject iconPrefab;
    /// <summary>
    /// Its width and height decide how many cells InitRoom reserves from initPos, and SpawnRooms
    /// instantiates it for roomId 0.
    /// </summary>
    public Room initRoom;
    /// <summary>
    /// Handed to the ActiveWithObject component that SpawnRooms adds to the spawned start room.
    /// </summary>
    public GameObject doorInitRoom;
    /// <summary>
    /// Indexed by the side of the final cell's only used door, plus 4 on stage 3 level 3, so that
    /// case reads entries up to index 7.
    /// </summary>
    public Room[] finalRooms;
    /// <summary>
    /// roomId that GenerateFinalRoom gives the final room, or -1 when no spot was found. SpawnRooms
    /// compares each room id against it.
    /// </summary>
    private int finalRoomId;
    /// <summary>
    /// Fallback prefabs picked by footprint as (width - 1) * 3 + (height - 1). With both sides
    /// between 1 and 3, that is nine entries ordered by width, then height.
    /// </summary>
    public GameObject[] generalRooms;
    /// <summary>
    /// Pools of hand-made rooms. SpawnRooms looks for an exact size and door match in normalRooms,
    /// then closeRooms, then littleCloseRooms. The closing phases also place closeRooms and
    /// littleCloseRooms directly.
    /// </summary>
    public Room[] normalRooms;
    public Room[] closeRooms;
    public Room[] littleCloseRooms;
    /// <summary>
    /// Side length of the square grid. The map array below is sized from it when the object is
    /// created, so changing it later does not resize an existing grid.
    /// </summary>
    public static int mapLenght = 30;
    /// <summary>
    /// World units per grid cell. Room and minimap positions are bounding-box centres in cells
    /// multiplied by this value.
    /// </summary>
    public int roomSize = 10;
    /// <summary>
    /// Grid corner of the start room, truncated to ints. initRoom's footprint must fit inside the
    /// grid starting from here.
    /// </summary>
    private Vector2 initPos = new Vector2(10, 15);

    /// <summary>
    /// Grid position of the cell across currentDoor. TryPlaceSpecificRoom aligns this cell with the
    /// matching prefab door slot.
    /// </summary>
    private MapPos currentPos;
    /// <summary>
    /// Cells of the room being grown or placed. RoomGeneration, OnRoomGenerated and CheckDistance
    /// all work on this list.
    /// </summary>
    private List<MapNode> currentNodes;
    /// <summary>
    /// Every cell committed to a room, in the order it was taken. The door scans, the final-room
    /// search, the closing phases and SpawnRooms all iterate it.
    /// </summary>
    private List<MapNode> usedNodes;
    /// <summary>
    /// Candidate prefabs filled by the SearchSpecific methods and consumed by TryPlaceSpecificRoom.
    /// </summary>
    private List<Room> posibleSpecificRooms;
    /// <summary>
    /// Edges a new room may grow through. Each is stored as the owning cell's position plus the
    /// direction out of that cell.
    /// </summary>
    private List<Door> posibleDoors;
    /// <summary>
    /// Edge the current room is attached through; the new room starts in the neighbour across it.
    /// </summary>
    private Door currentDoor;
    /// <summary>
    /// Indexed as map[x][y]. The inner arrays and the nodes are created in Start.
    /// </summary>
    MapNode[][] map = new MapNode[mapLenght][];

    /// <summary>
    /// Largest distance recorded by CheckDistance; InitRoom resets it to 0.
    /// </summary>
    int maxDistance = 10000;
    private bool showDistance = false;
    private bool showGizmos = true;
    /// <summary>
    /// Next roomId to hand out. The start room takes 0, so after generation id equals the number of
    /// ids issued, and SpawnRooms walks 0 to id - 1.
    /// </summary>
    private int id;
    private bool on;
    private int cont = 0;

    /// <summary>
    /// Bounds of spawned room centres, in world units. They start at the opposite extremes, so the
    /// first room compared sets both the minimum and the maximum.
    /// </summary>
    private float border_minX = float.MaxValue;
    private float border_minY = float.MaxValue;
    private float border_maxX = -float.MaxValue;
    private float border_maxY = -float.MaxValue;

    /// <summary>
    /// Invoked at the end of SpawnRooms with the lower and upper corners of those bounds.
    /// </summary>
    public MiniMapBorder minimapFunction;

    // Start is called before the first frame update
    void Start()
    {
        // These collections exist only after Start, so generation must not run earlier.
        currentNodes = new List<MapNode>();
        usedNodes = new List<MapNode>();
        posibleDoors = new List<Door>();
        posibleSpecificRooms = new List<Room>();

        currentPos = new MapPos((int)initPos.x, (int)initPos.y);

        // Each node is built with its own grid coordinates, which later code reads back through
        // position.
        for (int i = 0; i < map.Length; i++)
        {
            map[i] = new MapNode[mapLenght];

            for (int j = 0; j < map[i].Length; j++)
            {
                map[i][j] = new MapNode(i, j);
            }
        }

        int right, left, down, up;
        // Neighbour wiring: Top is the next cell along the second index and Bottom the previous
        // one. Right is the next cell along the first index and Left the previous one. Cells on
        // the grid edge keep a null slot, which the rest of the class treats as the border.
        for (int i = 0; i < map.Length; i++)
        {
            for (int j = 0; j < map[i].Length; j++)
            {
                right = j + 1;
                left = j - 1;
                down = i - 1;
                up = i + 1;

                // map.Length also bounds the second index, which holds because the grid is square.
                if (right < map.Length)
                    map[i][j].neighbours[(int)Direction.Top] = map[i][right];
                if (left >= 0)
                    map[i][j].neighbours[(int)Direction.Bottom] = map[i][left];
                if (down >= 0)
                    map[i][j].neighbours[(int)Direction.Left] = map[down][j];
                if (up < map[0].Length)
                    map[i][j].neighbours[(int)Direction.Right] = map[up][j];
            }
        }

        // Seeds the start room and an initial door list, so the first GenerateMap call starts from
        // a known state.
        InitRoom();
        SearchPosibleDoors();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Feeds ObjectPoolStats with object counts from the VariantsData of every prefab pool, between
    /// Init and Save.
    /// </summary>
    void CountObjects()
    {
        ObjectPoolStats.Init();
        for (int i = 0; i < normalRooms.Length; i++)
        {
            CountObjectsInRoom(normalRooms[i].GetComponent<VariantsData>());
        }

        for (int i = 0; i < closeRooms.Length; i++)
        {
            CountObjectsInRoom(closeRooms[i].GetComponent<VariantsData>());
        }

        for (int i = 0; i < finalRooms.Length; i++)
        {
            CountObjectsInRoom(finalRooms[i].GetComponent<VariantsData>());
        }

        for (int i = 0; i < littleCloseRooms.Length; i++)
        {
            CountObjectsInRoom(littleCloseRooms[i].GetComponent<VariantsData>());
        }

        for (int i = 0; i < generalRooms.Length; i++)
        {
            CountObjectsInRoom(generalRooms[i].GetComponent<VariantsData>());
        }
        ObjectPoolStats.Save();
    }

    /// <summary>
    /// For each variant of each category, the current tally is cleared and one is added per object
    /// tagged with that variant id. CheckCurrentMax is then called, so each variant is measured on
    /// its own. The same pattern repeats for destructibles, enemies, and foreground and background
    /// props, keyed by prefab name and variant id.
    /// </summary>
    void CountObjectsInRoom(VariantsData data)
    {
        int id;
        for (int i = 0; i < data.destructibleVariants.Length; i++)
        {
            ObjectPoolStats.currentStats.Clear();
            id = data.destructibleVariants[i].id;
            for (int j = 0; j < data.destructibles.Length; j++)
            {
                if (data.destructibles[j].variantID == id)
                {
                    ObjectPoolStats.AddCurrent(data.destructibles[j].objID, data.gameObject.name + "Variant: " + id, 1);
                }
            }
            ObjectPoolStats.CheckCurrentMax();
        }

        for (int i = 0; i < data.enemyVariants.Length; i++)
        {
            ObjectPoolStats.currentStats.Clear();
            id = data.enemyVariants[i].id;
            for (int j = 0; j < data.enemies.Length; j++)
            {
                if (data.enemies[j].variantID == id)
                {
                    ObjectPoolStats.AddCurrent(data.enemies[j].objID, data.gameObject.name + "Variant: " + id, 1);
                }
            }
            ObjectPoolStats.CheckCurrentMax();
        }

        for (int i = 0; i < data.miscellaneaVariants.Length; i++)
        {
            ObjectPoolStats.currentStats.Clear();
            id = data.miscellaneaVariants[i].id;
            for (int j = 0; j < data.miscelania.Length; j++)
            {
                if (data.miscelania[j].variantID == id)
                {
                    ObjectPoolStats.AddCurrent(data.miscelania[j].objID, data.gameObject.name + "Variant: " + id, 1);
                }
            }
            ObjectPoolStats.CheckCurrentMax();
        }

        for (int i = 0; i < data.miscellaneaBackgroundVariants.Length; i++)
        {
            ObjectPoolStats.currentStats.Clear();
            id = data.miscellaneaBackgroundVariants[i].id;
            for (int j = 0; j < data.miscelaniaBackground.Length; j++)
            {
                if (data.miscelaniaBackground[j].variantID == id)
                {
                    ObjectPoolStats.AddCurrent(data.miscelaniaBackground[j].objID, data.gameObject.name + "Variant: " + id, 1);
                }
            }
            ObjectPoolStats.CheckCurrentMax();
        }
    }

    /// <summary>
    /// Resets colour, the used flag and all four edges (to CanHaveDoor), but only for cells listed
    /// in usedNodes. Any other cell keeps whatever state it already has.
    /// </summary>
    void ClearMap()
    {
        for (int i = 0; i < usedNodes.Count; i++)
        {
            usedNodes[i].color = Color.black;
            usedNodes[i].used = false;
            for (int j = 0; j < 4; j++)
            {
                usedNodes[i].doors[j] = DoorStates.CanHaveDoor;
            }
        }
        currentNodes.Clear();
        usedNodes.Clear();
        posibleDoors.Clear();

        // ClearRooms destroyed the minimap sprites, so the manager's list of them is emptied too.
        SemiSingleton<MiniMapManager>.Instance.minimapRooms.Clear();

        // Reseeds roomId 0 and resets id and maxDistance for the next run.
        this.InitRoom();
    }

    /// <summary>
    /// Destroys the spawned rooms and minimap sprites, walking child indices from last to first.
    /// </summary>
    void ClearRooms()
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Destroy(transform.GetChild(i).gameObject);
        }

        for (int i = minimap.childCount - 1; i >= 0; i--)
        {
            Destroy(minimap.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Tallies the edges still open (CanHaveDoor or GeneralDoor) across all used cells into a local
    /// counter.
    /// </summary>
    void CountDoors()
    {
        int count = 0;
        for (int i = 0; i < usedNodes.Count; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                if (usedNodes[i].doors[j] == DoorStates.CanHaveDoor)
                    count++;

                if (usedNodes[i].doors[j] == DoorStates.GeneralDoor)
                    count++;
            }
        }
    }

    /// <summary>
    /// Reserves initRoom's footprint starting at initPos. Every cell gets roomId 0, distance 0 and
    /// all four edges forbidden, so the start room begins closed except for the edge opened at the
    /// end.
    /// </summary>
    void InitRoom()
    {
        currentPos = new MapPos((int)initPos.x, (int)initPos.y);

        MapNode node;
        for (int xIndex = 0; xIndex < initRoom.width; xIndex++)
        {
            for (int yIndex = 0; yIndex < initRoom.height; yIndex++)
            {
                // node and the map element refer to the same cell; the inner loop writes through
                // the array index.
                node = map[xIndex + currentPos.x][yIndex + currentPos.y];
                for (int i = 0; i < 4; i++)
                {
                    map[xIndex + currentPos.x][yIndex + currentPos.y].doors[i] = DoorStates.ForforbiddenHaveDoor;
                }

                node.room = initRoom;
                node.used = true;
                node.distance = 0;
                node.roomId = 0;
                usedNodes.Add(node);
            }
        }

        // The start room owns id 0, so the next room is numbered 1.
        maxDistance = 0;
        id = 1;

        // Opens the Right edge of the cell one step along x from the corner, for example cell (11,
        // 15) with the default initPos. SearchPosibleDoors collects only CanHaveDoor and
        // GeneralDoor edges, so this MustHaveDoor edge is not offered by that scan.
        map[currentPos.x + 1][currentPos.y].doors[(int)Direction.Right] = DoorStates.MustHaveDoor;
    }

    /// <summary>
    /// Runs one full generation. It wipes the objects and the grid, chooses a target room count and
    /// grows rooms. It then adds the final room, runs the two closing phases, spawns prefabs,
    /// invokes callback and deactivates this GameObject.
    /// </summary>
    public void GenerateMap(UnityAction callback = null)
    {
        ClearRooms();
        ClearMap();

        // The target depends only on the stage: 10 for stage 1, 13 for stage 2 and 16 otherwise.
        // Every level branch within a stage yields the same number.
        int roomsCount = 10;
        int lvl = GamePlayManager.Instance.GetLvl();
        int stage = GamePlayManager.Instance.GetStage();
        if (stage == 1)
        {
            if (lvl == 1)
                roomsCount = 10;
            else if (lvl == 2)
                roomsCount = 10;
            else
                roomsCount = 10;
        }
        else if (stage == 2)
        {
            if (lvl == 1)
                roomsCount = 13;
            else if (lvl == 2)
                roomsCount = 13;
            else
                roomsCount = 13;
        }
        else
        {
            if (lvl == 1)
                roomsCount = 16;
            else if (lvl == 2)
                roomsCount = 16;
            else
                roomsCount = 16;
        }
        // Each iteration adds at most one grown room. Failed one-cell attempts inside
        // RoomGeneration retry through GenerateNewRoom recursively.
        for (int i = 0; i < roomsCount; i++)
        {
            GenerateNewRoom();

            // Stops early once rooms issued plus open doors exceed the target. Example: a target
            // of 10, with id 7 and four open doors, gives 11, so growth stops and the remaining
            // openings are left to the later phases.
            if (id + posibleDoors.Count > roomsCount)
                break;
        }

        GenerateFinalRoom();

        GenerateCloseRooms();

        GenerateLittleRooms();

        SpawnRooms();

        if (callback != null)
            callback();

        // Runs after the callback, so the callback still sees the generator active.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Order matters here. The door list is refreshed, a door is picked (possibly absorbing cells),
    /// currentNodes is reset to the cell across it, and only then is the room grown.
    /// </summary>
    void GenerateNewRoom()
    {
        SearchPosibleDoors();

        GetNewDoor();

        InitRoomGeneration();

        RoomGeneration();
    }

    /// <summary>
    /// Attaches a one-cell final room next to the cell farthest from the start. Cells already tried
    /// are remembered in ids, and up to 100 rounds are made before giving up.
    /// </summary>
    void GenerateFinalRoom()
    {
        int maxDistance = 0;
        int finalNode = 0;
        int posMaxDistance = 1000;
        bool placed = false;
        bool repeated = false;
        List<int> ids = new List<int>();
        finalRoomId = -1;

        int count = 0;
        // Each round picks a new farthest cell; count caps the rounds at 100.
        while (!placed && count < 100)
        {
            maxDistance = 0;
            finalNode = -1;
            //cojemos la habitación mas alejada
            for (int i = 0; i < usedNodes.Count; i++)
            {
                repeated = false;
                // ids holds indices into usedNodes that were already tried and failed, so they are
                // skipped here.
                for (int j = 0; j < ids.Count; j++)
                {
                    if (i == ids[j])
                    {
                        repeated = true;
                        break;
                    }
                }

                if (repeated)
                    continue;

                // The strict comparison starting from 0 means cells at distance 0, such as the
                // start room, are never chosen. Among equal distances, the earliest cell in
                // usedNodes wins.
                if (usedNodes[i].distance > maxDistance)
                {
                    maxDistance = usedNodes[i].distance;
                    finalNode = i;
                }
            }

            // Every node has been tried or none has positive distance. No boss room is placed, and
            // finalRoomId stays -1.
            if (finalNode == -1)
            {
                placed = false;
                Debug.LogError("NO QUEDAN!!!");
                break;
            }

            //buscamos donde ubicar la habitacation final
            ids.Add(finalNode);
            // Sides are tried from index 3 down to 0, and the first acceptable one wins.
            for (int i = 3; i >= 0; i--)
            {
                int opposite = i == 0 || i == 2 ? i + 1 : i - 1;

                // The side must still be open on the chosen cell.
                if (usedNodes[finalNode].doors[i] == DoorStates.GeneralDoor
                    || usedNodes[finalNode].doors[i] == DoorStates.CanHaveDoor)
                {
                    // The side is rejected if any other neighbour of the chosen cell has an open
                    // edge pointing back at it.
                    bool continueI = true;
                    for (int j = 0; j < 4; j++)
                    {
                        if (i == j)
                            continue;

                        int oppositeJ = j == 0 || j == 2 ? j + 1 : j - 1;

                        if (usedNodes[finalNode].neighbours[j] != null)
                        {
                            if (usedNodes[finalNode].neighbours[j].doors[oppositeJ] == DoorStates.CanHaveDoor
                                || usedNodes[finalNode].neighbours[j].doors[oppositeJ] == DoorStates.GeneralDoor)
                            {
                                continueI = false;
                            }
                        }
                    }

                    if (!continueI)
                        continue;

                    // The new cell takes the next id, a used edge back to the chosen cell and
                    // forbidden edges on the other three sides, so the final room has exactly one
                    // door. SpawnRooms relies on that to pick the prefab by direction.
                    MapNode node = usedNodes[finalNode].neighbours[i];
                    node.used = true;
                    node.roomId = id;

                    node.color = Color.black;
                    node.doors[opposite] = DoorStates.UsedDoor;

                    for (int j = 0; j < 4; j++)
                    {
                        if (j == opposite)
                            continue;

                        node.doors[j] = DoorStates.ForforbiddenHaveDoor;
                    }

                    usedNodes[finalNode].doors[i] = DoorStates.UsedDoor;

                    finalRoomId = id;
                    id++;

                    usedNodes.Add(node);

                    placed = true;
                    break;
                }
            }

            count++;
        }

        // Normalises every used cell after placement. Edges on the grid border become forbidden,
        // and so does any edge facing a neighbour edge that is forbidden.
        for (int i = 0; i < usedNodes.Count; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                int opposite = j == 0 || j == 2 ? j + 1 : j - 1;
                if (usedNodes[i].neighbours[j] == null && usedNodes[i].doors[j] != DoorStates.ForforbiddenHaveDoor)
                {
                    usedNodes[i].doors[j] = DoorStates.ForforbiddenHaveDoor;
                }
                else if (usedNodes[i].neighbours[j] != null && usedNodes[i].neighbours[j].doors[opposite] == DoorStates.ForforbiddenHaveDoor)
                {
                    usedNodes[i].doors[j] = DoorStates.ForforbiddenHaveDoor;
                }
            }
        }
    }

    /// <summary>
    /// Seals leftover openings. First, every open edge on used cells becomes MustHaveDoor. Then the
    /// cells across the doors found by SearchPosibleDoors are filled, either as a rectangle joining
    /// two nearby targets or with a single closeRooms prefab.
    /// </summary>
    void GenerateCloseRooms()
    {
        for (int i = 0; i < usedNodes.Count; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                if (usedNodes[i].doors[j] == DoorStates.GeneralDoor || usedNodes[i].doors[j] == DoorStates.CanHaveDoor)
                {
                    usedNodes[i].doors[j] = DoorStates.MustHaveDoor;
                }
            }
        }

        SearchPosibleDoors();
        // Stores the target cell across each door, not the door's own cell.
        List<MapPos> positions = new List<MapPos>();
        for (int i = 0; i < posibleDoors.Count; i++)
        {
            positions.Add(map[posibleDoors[i].pos.x][posibleDoors[i].pos.y].neighbours[(int)posibleDoors[i].doorDirection].position);
        }

        // Targets already taken, by an earlier rectangle or a placed prefab, are skipped.
        for (int it = 0; it < positions.Count; it++)
        {
            if (map[positions[it].x][positions[it].y].used)
                continue;

            bool filled = false;

            MapNode nearest = null;

            // Looks for a second free target within two cells on both axes, to share one
            // rectangular room with.
            for (int i = 0; i < positions.Count; i++)
            {
                if (map[positions[i].x][positions[i].y].used)
                    continue;

                if (it == i)
                    continue;

                int xDiff = Mathf.Abs(positions[it].x - positions[i].x);
                int yDiff = Mathf.Abs(positions[it].y - positions[i].y);

                if (xDiff <= 2 && yDiff <= 2)
                {
                    filled = true;

                    int minX = Mathf.Min(positions[it].x, positions[i].x);
                    int minY = Mathf.Min(positions[it].y, positions[i].y);

                    int maxX = Mathf.Max(positions[it].x, positions[i].x);
                    int maxY = Mathf.Max(positions[it].y, positions[i].y);

                    // The rectangle spanned by both targets must be entirely unused. Example:
                    // targets (5, 5) and (6, 7) span x 5 to 6 and y 5 to 7, which is six cells.
                    for (int j = minX; j <= maxX; j++)
                    {
                        for (int k = minY; k <= maxY; k++)
                        {
                            if (map[j][k].used)
                            {
                                filled = false;
                                break;
                            }
                        }

                        if (!filled)
                            break;
                    }

                    if (filled)
                    {
                        Color color = Color.red;

                        // Every cell of the rectangle joins one new room. Border edges become
                        // forbidden, edges facing an open neighbour edge become used on both
                        // sides, and the rest become forbidden.
                        for (int j = minX; j <= maxX; j++)
                        {
                            for (int k = minY; k <= maxY; k++)
                            {
                                map[j][k].used = true;
                                map[j][k].roomId = id;
                                map[j][k].color = Color.red;
                                usedNodes.Add(map[j][k]);
                                for (int l = 0; l < 4; l++)
                                {
                                    int opposite = l == 0 || l == 2 ? l + 1 : l - 1;

                                    if (map[j][k].neighbours[l] == null)
                                    {
                                        map[j][k].doors[l] = DoorStates.ForforbiddenHaveDoor;
                                        continue;
                                    }
                                    else if (map[j][k].neighbours[l].doors[opposite] == DoorStates.CanHaveDoor
                                        || map[j][k].neighbours[l].doors[opposite] == DoorStates.GeneralDoor)
                                    {
                                        map[j][k].neighbours[l].doors[opposite] = DoorStates.UsedDoor;
                                        map[j][k].doors[l] = DoorStates.UsedDoor;
                                    }
                                    else
                                        map[j][k].doors[l] = DoorStates.ForforbiddenHaveDoor;
                                }
                            }
                        }
                        id++;
                    }
                }
            }

            // filled reflects only the last pair examined, so a target filled earlier in this
            // inner loop is caught by its used flag just below.
            if (!filled)
            {
                if (map[positions[it].x][positions[it].y].used)
                    continue;

                // Picks the first neighbour whose edge facing the target is open. That edge
                // becomes the current door (pointing from the neighbour into the target) and is
                // reset to CanHaveDoor.
                for (int i = 0; i < 4; i++)
                {
                    int opposite = i == 0 || i == 2 ? i + 1 : i - 1;
                    if (map[positions[it].x][positions[it].y].neighbours[i] != null)
                    {
                        if (map[positions[it].x][positions[it].y].neighbours[i].doors[opposite] != DoorStates.CanHaveDoor
                         && map[positions[it].x][positions[it].y].neighbours[i].doors[opposite] != DoorStates.GeneralDoor)
                        {
                            continue;
                        }

                        Door door = new Door();
                        door.doorDirection = (Direction)opposite;
                        door.pos = map[positions[it].x][positions[it].y].neighbours[i].position;
                        map[positions[it].x][positions[it].y].neighbours[i].doors[opposite] = DoorStates.CanHaveDoor;
                        currentDoor = door;

                        break;
                    }
                }

                // Starts the room at the target and tries a closeRooms prefab with an active door
                // on the side facing back. The true flag colours placed cells green.
                InitRoomGeneration();
                bool isFilled = SearchSpecificEndRooms();
                if (isFilled)
                {
                    TryPlaceSpecificRoom(true);


                }


            }
        }
    }

    /// <summary>
    /// Promotes open edges the same way GenerateCloseRooms does. It then makes up to ten attempts
    /// to fit a littleCloseRooms prefab at a random door taken from a fresh scan.
    /// </summary>
    void GenerateLittleRooms()
    {
        for (int i = 0; i < usedNodes.Count; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                if (usedNodes[i].doors[j] == DoorStates.GeneralDoor || usedNodes[i].doors[j] == DoorStates.CanHaveDoor)
                {
                    usedNodes[i].doors[j] = DoorStates.MustHaveDoor;
                }
            }
        }

        int count = 0;
        SearchPosibleDoors();
        while (posibleDoors.Count > 0 && count < 10)
        {
            if (posibleDoors.Count == 0)
                return;

            // A random door from the fresh list becomes the entry; a failed placement turns that
            // edge into GeneralDoor.
            currentDoor = posibleDoors[UnityEngine.Random.Range(0, posibleDoors.Count)];
            InitRoomGeneration();
            bool isFilled = SearchSpecificLittleRooms();
            if (isFilled)
            {
                TryPlaceSpecificRoom(true);
            }

            count++;
            // Rescanning after each attempt picks up the edges changed by the placement.
            SearchPosibleDoors();
        }
    }

    /// <summary>
    /// Rebuilds posibleDoors from scratch, preferring CanHaveDoor edges. GeneralDoor edges, left
    /// behind when a prefab failed to fit, are offered only when no CanHaveDoor edge exists.
    /// </summary>
    void SearchPosibleDoors()
    {
        posibleDoors.Clear();
        for (int i = 0; i < usedNodes.Count; i++)
        {
            for (int j = 0; j < usedNodes[i].doors.Length; j++)
            {
                if (usedNodes[i].doors[j] == DoorStates.CanHaveDoor)
                {
                    Door door = new Door();
                    door.pos = usedNodes[i].position;
                    door.doorDirection = (Direction)j;
                    posibleDoors.Add(door);
                }
            }
        }

        if (posibleDoors.Count > 0)
            return;

        for (int i = 0; i < usedNodes.Count; i++)
        {
            for (int j = 0; j < usedNodes[i].doors.Length; j++)
            {
                if (usedNodes[i].doors[j] == DoorStates.GeneralDoor)
                {
                    Door door = new Door();
                    door.pos = usedNodes[i].position;
                    door.doorDirection = (Direction)j;
                    posibleDoors.Add(door);
                }
            }
        }
    }

    /// <summary>
    /// Picks a random open edge as currentDoor and marks it used on the owning cell. If no door
    /// exists, EmergencyDoor first turns forbidden edges into candidates.
    /// </summary>
    void GetNewDoor()
    {
        if (posibleDoors.Count == 0)
        {
            EmergencyDoor();
        }

        int doorPos = UnityEngine.Random.Range(0, posibleDoors.Count);

        if (doorPos >= posibleDoors.Count)
            doorPos--;

        currentDoor = posibleDoors[doorPos];
        map[currentDoor.pos.x][currentDoor.pos.y].doors[(int)currentDoor.doorDirection] = DoorStates.UsedDoor;

        // Handles the case where every in-grid neighbour of the door's own cell is already used.
        // That cell's edges are settled against its neighbours and it gets a new roomId and a
        // random colour. The door is then dropped from the list and another is drawn recursively.
        if (CheckSize())
        {
            for (int i = 0; i < 4; i++)
            {
                int opposite = i == 0 || i == 2 ? i + 1 : i - 1;
                if (map[currentDoor.pos.x][currentDoor.pos.y].neighbours[i] == null)
                    continue;
                // An edge becomes used on both sides only where the neighbour still offers
                // CanHaveDoor; otherwise this side is forbidden. Border sides are left unchanged.
                if (map[currentDoor.pos.x][currentDoor.pos.y].neighbours[i].doors[opposite] == DoorStates.CanHaveDoor)
                {
                    map[currentDoor.pos.x][currentDoor.pos.y].neighbours[i].doors[opposite] = DoorStates.UsedDoor;
                    map[currentDoor.pos.x][currentDoor.pos.y].doors[i] = DoorStates.UsedDoor;
                }
                else
                    map[currentDoor.pos.x][currentDoor.pos.y].doors[i] = DoorStates.ForforbiddenHaveDoor;
            }

            Color color = new Color(UnityEngine.Random.Range(0.0f, 1.0f), UnityEngine.Random.Range(0.0f, 1.0f), UnityEngine.Random.Range(0.0f, 1.0f));
            map[currentDoor.pos.x][currentDoor.pos.y].used = true;
            map[currentDoor.pos.x][currentDoor.pos.y].roomId = id;
            map[currentDoor.pos.x][currentDoor.pos.y].color = color;
            usedNodes.Add(map[currentDoor.pos.x][currentDoor.pos.y]);
            id++;

            posibleDoors.Remove(currentDoor);
            GetNewDoor();
        }
    }

    /// <summary>
    /// Keeps drawing random used cells until one has a forbidden edge toward an unused, in-grid
    /// neighbour. Each such edge of that cell is then added as a door.
    /// </summary>
    void EmergencyDoor()
    {
        bool found = false;
        while (!found)
        {
            int roomPos = UnityEngine.Random.Range(0, usedNodes.Count);
            for (int i = 0; i < 4; i++)
            {
                if (usedNodes[roomPos].neighbours[i] == null)
                    continue;

                if (usedNodes[roomPos].doors[i] == DoorStates.ForforbiddenHaveDoor 
                    && !usedNodes[roomPos].neighbours[i].used)
                {
                    Door door = new Door();
                    door.pos = usedNodes[roomPos].position;
                    door.doorDirection = (Direction)i;
                    posibleDoors.Add(door);

                    found = true;
                }
            }
        }
    }

    /// <summary>
    /// Returns false at the first unused in-grid neighbour of the door's own cell. Returns true
    /// when all of them are used or none exist.
    /// </summary>
    bool CheckSize()
    {
        for (int i = 0; i < 4; i++)
        {
            if (map[currentDoor.pos.x][currentDoor.pos.y].neighbours[i] == null)
                continue;

            if (map[currentDoor.pos.x][currentDoor.pos.y].neighbours[i].used == false)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Resets the growing room to the single cell across currentDoor and records that cell's
    /// position as currentPos.
    /// </summary>
    void InitRoomGeneration()
    {
        currentNodes.Clear();

        MapNode node = map[currentDoor.pos.x][currentDoor.pos.y];

        currentNodes.Add(node.neighbours[(int)currentDoor.doorDirection]);

        currentPos = node.neighbours[(int)currentDoor.doorDirection].position;
    }

    /// <summary>
    /// Tries to fit a prefab from posibleSpecificRooms so that one of its active door slots lines
    /// up with currentDoor. Candidates are tried in a ring starting at a random index, each at most
    /// once. Within a candidate, the matching door slots are tried in random order.
    /// </summary>
    void TryPlaceSpecificRoom(bool closeRoom = false)
    {
        if (posibleSpecificRooms.Count == 0)
            return;

        int specRoomId = UnityEngine.Random.Range(0, posibleSpecificRooms.Count);

        int cont3 = 0;
        bool found = false;
        while (!found && cont3 < posibleSpecificRooms.Count)
        {
            Room room = posibleSpecificRooms[specRoomId];

            List<MapNode> nodes = new List<MapNode>();

            int opDir = (int)currentDoor.doorDirection;
            // The side of the new room that faces back at the door's owning cell.
            Direction dir = (Direction)(opDir == 0 || opDir == 2 ? opDir + 1 : opDir - 1);

            List<int> posibleOptions = new List<int>();

            // Door slots are laid out as width top slots, width bottom slots, height left slots,
            // then height right slots. Only active slots on the facing side can serve as the
            // entry.
            for (int i = 0; i < room.doors.Length; i++)
            {
                if (room.doors[i].doorDirection == dir && room.doors[i].active)
                    posibleOptions.Add(i);
            }

            bool hasBeenPlaced = false;
            while (posibleOptions.Count > 0 && !hasBeenPlaced)
            {
                nodes.Clear();
                int number = UnityEngine.Random.Range(0, posibleOptions.Count);
                int opX = 0;
                int opY = 0;
                // Converts the slot index into the offset of its cell inside the prefab. Example:
                // width 2, height 3, Left side, slot 5 gives opX 0 and opY 5 - 4 = 1. With
                // currentPos (12, 8), the prefab then covers x 12 to 13 and y 7 to 9.
                switch (dir)
                {
                    case Direction.Top:
                        opX = posibleOptions[number];
                        opY = room.height - 1;
                        break;
                    case Direction.Bottom:
                        opX = posibleOptions[number] - room.width;
                        opY = 0;
                        break;
                    case Direction.Left:
                        opX = 0;
                        opY = posibleOptions[number] - 2 * room.width;
                        break;
                    case Direction.Right:
                        opX = room.width - 1;
                        opY = posibleOptions[number] - 2 * room.width - room.height;
                        break;
                }

                // Lower-left grid cell of the prefab once the chosen slot's cell sits on
                // currentPos.
                int initPosX = currentPos.x - opX;
                int initPosY = currentPos.y - opY;

                hasBeenPlaced = true;

                // Every covered cell must be inside the grid and unused. The cells are collected
                // so they can be committed if the fit succeeds.
                for (int i = ((currentPos.x) - (opX)); i < ((currentPos.x) - (opX) + room.width); i++)
                {
                    for (int j = ((currentPos.y) - (opY)); j < ((currentPos.y) - (opY) + (room.height)); j++)
                    {
                        if (i < 0 || i >= mapLenght || j < 0 || j >= mapLenght)
                        {
                            hasBeenPlaced = false;
                            break;
                        }

                        if (map[i][j].used)
                        {
                            hasBeenPlaced = false;
                            break;
                        }

                        nodes.Add(map[i][j]);
                    }

                    if (!hasBeenPlaced)
                        break;
                }

                if (hasBeenPlaced)
                {
                    int width = room.width;
                    int height = room.height;
                    Direction dirI = Direction.Top;
                    Direction dirJ = Direction.Bottom;
                    // Checks every door slot against the outside. An active slot needs an in-grid
                    // neighbour whose facing edge is not forbidden. An inactive slot must not face
                    // an edge that is still open.
                    for (int i = 0, size = room.doors.Length; i < size; i++)
                    {
                        int xPos;
                        int yPos;
                        if (i < width)
                        {
                            dirI = Direction.Top;
                            dirJ = Direction.Bottom;
                            xPos = i;
                            yPos = height - 1;
                        }
                        else if (i < width * 2)
                        {
                            dirI = Direction.Bottom;
                            dirJ = Direction.Top;
                            xPos = i - width;
                            yPos = 0;
                        }
                        else if (i < width * 2 + height)
                        {
                            dirI = Direction.Left;
                            dirJ = Direction.Right;
                            xPos = 0;
                            yPos = i - width * 2;
                        }
                        else
                        {
                            dirI = Direction.Right;
                            dirJ = Direction.Left;
                            xPos = width - 1;
                            yPos = i - width * 2 - height;
                        }

                        if (room.doors[i].active)
                        {
                            if (map[initPosX + xPos][initPosY + yPos].neighbours[(int)dirI] == null)
                            {
                                hasBeenPlaced = false;
                                break;
                            }
                            if (map[initPosX + xPos][initPosY + yPos].neighbours[(int)dirI].doors[(int)dirJ] == DoorStates.ForforbiddenHaveDoor)
                            {
                                hasBeenPlaced = false;
                                break;
                            }
                        }
                        else
                        {
                            if (map[initPosX + xPos][initPosY + yPos].neighbours[(int)dirI] != null)
                            {
                                if (map[initPosX + xPos][initPosY + yPos].neighbours[(int)dirI].doors[(int)dirJ] == DoorStates.CanHaveDoor)
                                {
                                    hasBeenPlaced = false;
                                    break;
                                }

                                if (map[initPosX + xPos][initPosY + yPos].neighbours[(int)dirI].doors[(int)dirJ] == DoorStates.GeneralDoor)
                                {
                                    hasBeenPlaced = false;
                                    break;
                                }
                            }
                        }
                    }
                }

                // A failed slot is removed, so the next random draw tries a different one.
                if (!hasBeenPlaced)
                {
                    posibleOptions.RemoveAt(number);
                }
                else
                {
                    found = true;
                    Color color = new Color(UnityEngine.Random.Range(0.0f, 1.0f), UnityEngine.Random.Range(0.0f, 1.0f), UnityEngine.Random.Range(0.0f, 1.0f));
                    // currentNodes is replaced by the placed cells, so the distance pass below
                    // works on them.
                    currentNodes.Clear();
                    for (int i = 0; i < nodes.Count; i++)
                    {
                        nodes[i].used = true;
                        nodes[i].roomId = id;
                        nodes[i].color = color;
                        if (closeRoom)
                        {
                            nodes[i].color = Color.green;
                        }
                        currentNodes.Add(nodes[i]);
                        usedNodes.Add(nodes[i]);
                        // All edges are first forbidden; active slots are reopened below.
                        for (int j = 0; j < 4; j++)
                        {
                            nodes[i].doors[j] = DoorStates.ForforbiddenHaveDoor;
                        }
                    }
                    id++;

                    int width2 = room.width;
                    int height2 = room.height;
                    Direction dirI2 = Direction.Top;
                    Direction dirJ2 = Direction.Bottom;
                    for (int i = 0, size = room.doors.Length; i < size; i++)
                    {
                        if (room.doors[i].active)
                        {
                            int xPos;
                            int yPos;
                            if (i < width2)
                            {
                                dirI2 = Direction.Top;
                                dirJ2 = Direction.Bottom;
                                xPos = i;
                                yPos = height2 - 1;
                            }
                            else if (i < width2 * 2)
                            {
                                dirI2 = Direction.Bottom;
                                dirJ2 = Direction.Top;
                                xPos = i - width2;
                                yPos = 0;
                            }
                            else if (i < width2 * 2 + height2)
                            {
                                dirI2 = Direction.Left;
                                dirJ2 = Direction.Right;
                                xPos = 0;
                                yPos = i - width2 * 2;
                            }
                            else
                            {
                                dirI2 = Direction.Right;
                                dirJ2 = Direction.Left;
                                xPos = width2 - 1;
                                yPos = i - width2 * 2 - height2;
                            }

                            // Active slots are marked MustHaveDoor, and become used on both sides
                            // when the outside edge is open.
                            map[initPosX + xPos][initPosY + yPos].doors[(int)dirI2] = DoorStates.MustHaveDoor;
                            if (map[initPosX + xPos][initPosY + yPos].neighbours[(int)dirI2].doors[(int)dirJ2] == DoorStates.CanHaveDoor
                                || map[initPosX + xPos][initPosY + yPos].neighbours[(int)dirI2].doors[(int)dirJ2] == DoorStates.GeneralDoor)
                            {
                                map[initPosX + xPos][initPosY + yPos].doors[(int)dirI2] = DoorStates.UsedDoor;
                                map[initPosX + xPos][initPosY + yPos].neighbours[(int)dirI2].doors[(int)dirJ2] = DoorStates.UsedDoor;
                            }
                        }
                    }

                    // The entry edge and its opposite are set used on both sides, whatever the
                    // slot loop above did.
                    int originalDoorI = (int)currentDoor.doorDirection;
                    int originalDoorJ = originalDoorI == 0 || originalDoorI == 2 ? originalDoorI + 1 : originalDoorI - 1;

                    map[currentDoor.pos.x][currentDoor.pos.y].doors[originalDoorI] = DoorStates.UsedDoor;
                    map[currentDoor.pos.x][currentDoor.pos.y].neighbours[originalDoorI].doors[originalDoorJ] = DoorStates.UsedDoor;
                }
            }

            // Moves to the next candidate, wrapping to 0 past the end.
            if (!found)
            {
                cont3++;
                specRoomId++;

                if (specRoomId >= posibleSpecificRooms.Count)
                {
                    specRoomId = 0;
                }
            }
        }

        // When no candidate fits, the entry edge becomes GeneralDoor, which SearchPosibleDoors
        // offers only as a fallback.
        if (!found)
        {
            map[currentDoor.pos.x][currentDoor.pos.y].doors[(int)currentDoor.doorDirection] = DoorStates.GeneralDoor;
        }
        else
        {
            // One distance pass per placed cell gives the entry distance enough passes to spread
            // across the whole room.
            for (int i = 0; i < currentNodes.Count; i++)
            {
                CheckDistance();
            }
        }
    }

    /// <summary>
    /// Fills posibleSpecificRooms with the normalRooms that have at least one active door on the
    /// side facing back at currentDoor. Returns whether any was found.
    /// </summary>
    bool SearchSpecificRooms()
    {
        posibleSpecificRooms.Clear();
        int opDir = (int)currentDoor.doorDirection;
        Direction dir = (Direction)(opDir == 0 || opDir == 2 ? opDir + 1 : opDir - 1);
        for (int i = 0; i < normalRooms.Length; i++)
        {
            for (int j = 0; j < normalRooms[i].doors.Length; j++)
            {
                if (normalRooms[i].doors[j].doorDirection == dir && normalRooms[i].doors[j].active)
                {
                    posibleSpecificRooms.Add(normalRooms[i]);
                    break;
                }
            }
        }

        if (posibleSpecificRooms.Count == 0)
            return false;


        return true;
    }

    /// <summary>
    /// Same filter, applied to closeRooms.
    /// </summary>
    bool SearchSpecificEndRooms()
    {
        posibleSpecificRooms.Clear();
        int opDir = (int)currentDoor.doorDirection;
        Direction dir = (Direction)(opDir == 0 || opDir == 2 ? opDir + 1 : opDir - 1);
        for (int i = 0; i < closeRooms.Length; i++)
        {
            for (int j = 0; j < closeRooms[i].doors.Length; j++)
            {

                if (closeRooms[i].doors[j].doorDirection == dir && closeRooms[i].doors[j].active)
                {
                    posibleSpecificRooms.Add(closeRooms[i]);
                    break;
                }
            }
        }

        if (posibleSpecificRooms.Count == 0)
            return false;

        return true;
    }

    /// <summary>
    /// Same filter, applied to littleCloseRooms.
    /// </summary>
    bool SearchSpecificLittleRooms()
    {
        posibleSpecificRooms.Clear();
        int opDir = (int)currentDoor.doorDirection;
        Direction dir = (Direction)(opDir == 0 || opDir == 2 ? opDir + 1 : opDir - 1);
        for (int i = 0; i < littleCloseRooms.Length; i++)
        {
            for (int j = 0; j < littleCloseRooms[i].doors.Length; j++)
            {
                if (littleCloseRooms[i].doors[j].doorDirection == dir && littleCloseRooms[i].doors[j].active)
                {
                    posibleSpecificRooms.Add(littleCloseRooms[i]);
                    break;
                }
            }
        }

        if (posibleSpecificRooms.Count == 0)
            return false;

        return true;
    }

    /// <summary>
    /// Grows a rectangle from the single cell in currentNodes. Up to four expansions are attempted,
    /// with chances 1, 2/3, 4/9 and 8/27. The loop stops at the first failed roll or failed
    /// expansion.
    /// </summary>
    void RoomGeneration()
    {
        float opportunity = 1;
        float roll = UnityEngine.Random.Range(0f, 1f);
        bool expand = true;
        int direction;
        int xTile = 1;
        int yTile = 1;
        // After every expansion, opportunity is multiplied by two thirds and a new roll is drawn.
        for (int i = 0; i < 4 && roll < opportunity && expand; i++, opportunity *= 2f / 3f, roll = UnityEngine.Random.Range(0f, 1f))
        {
            int cont2 = 0;
            do
            {
                expand = true;
                // Directions 0/1 and 2/3 form the two axes, and each axis count starts at 1. Once
                // an axis reaches 3, a direction drawn on it is moved to the other axis, so a room
                // spans at most three cells along either axis.
                direction = UnityEngine.Random.Range(0, 4);
                if ((direction == 0 || direction == 1) && xTile >= 3)
                {
                    direction += 2;
                }
                else if ((direction == 2 || direction == 3) && yTile >= 3)
                {
                    direction -= 2;
                }

                // An expansion is accepted only if every current cell has an in-grid neighbour in
                // that direction that is not yet in usedNodes. Up to 20 directions are drawn.
                for (int j = 0; j < currentNodes.Count; j++)
                {
                    int nodeX = currentNodes[j].position.x;
                    int nodeY = currentNodes[j].position.y;

                    if (currentNodes[j].neighbours[direction] == null)
                    {
                        expand = false;
                        break;
                    }

                    if (nodeX < 0 || nodeX >= map.Length || nodeY < 0 || nodeY >= map[0].Length)
                    {
                        expand = false;
                        break;
                    }
                    else if (usedNodes.Contains(currentNodes[j].neighbours[direction]))
                    {
                        expand = false;
                        break;
                    }
                }
                cont2++;
            } while (!expand && cont2 < 20);


            if (expand)
            {
                int cont = currentNodes.Count;
                // Adds the neighbour of each existing cell, skipping duplicates, which extends the
                // rectangle by one full row or column. Example: a 2 by 1 strip growing sideways
                // becomes 2 by 2.
                for (int j = 0; j < cont; j++)
                {
                    if (!currentNodes.Contains(currentNodes[j].neighbours[direction]))
                        currentNodes.Add(currentNodes[j].neighbours[direction]);
                }

                if (direction == 0 || direction == 1)
                {
                    xTile++;
                }
                else
                {
                    yTile++;
                }
            }
        }

        // A room that never grew past one cell is discarded. The cell is marked used without
        // joining usedNodes or getting a roomId. Its edges and the neighbours' facing edges become
        // forbidden, and a new attempt starts from another door.
        if (currentNodes.Count == 1)
        {
            currentNodes[0].used = true;
            currentNodes[0].color = Color.red;
            for (int i = 0; i < 4; i++)
            {
                int direction2 = i == 0 || i == 2 ? i + 1 : i - 1;
                currentNodes[0].doors[i] = DoorStates.ForforbiddenHaveDoor;
                if (currentNodes[0].neighbours[i] != null)
                {
                    currentNodes[0].neighbours[i].doors[direction2] = DoorStates.ForforbiddenHaveDoor;
                }
            }
            GenerateNewRoom();
        }
        else
        {
            Color color = new Color(UnityEngine.Random.Range(0.0f, 1.0f), UnityEngine.Random.Range(0.0f, 1.0f), UnityEngine.Random.Range(0.0f, 1.0f));
            // The grown cells become one room under the next id. Edges between them are forbidden
            // below, while outer edges keep whatever state they had.
            for (int i = 0; i < currentNodes.Count; i++)
            {
                currentNodes[i].used = true;
                currentNodes[i].roomId = id;
                currentNodes[i].color = color;
                usedNodes.Add(currentNodes[i]);
            }
            id++;

            for (int i = 0; i < currentNodes.Count; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    if (currentNodes.Contains(currentNodes[i].neighbours[j]))
                    {
                        currentNodes[i].doors[j] = DoorStates.ForforbiddenHaveDoor;
                    }
                }
            }

            // Order matters here. CheckUsedDoors mirrors the entry edge and merges touching open
            // edges. OnRoomGenerated then lists the remaining open edges, and CheckDistance
            // numbers the new cells.
            CheckUsedDoors();

            OnRoomGenerated();
            CheckDistance();
        }
    }

    /// <summary>
    /// Drops the entry door and adds the new room's CanHaveDoor edges. When more than six doors are
    /// open, about a third are closed at random on both sides, stopping once fewer than three
    /// remain. Example: nine doors give ceil(3) = 3 closures, leaving six.
    /// </summary>
    void OnRoomGenerated()
    {
        posibleDoors.Remove(currentDoor);

        for (int i = 0; i < currentNodes.Count; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                if (currentNodes[i].doors[j] == DoorStates.CanHaveDoor)
                {
                    Door d = new Door();
                    d.doorDirection = (Direction)j;
                    d.pos = currentNodes[i].position;
                    posibleDoors.Add(d);
                }
            }
        }

        if (posibleDoors.Count > 6)
        {
            int size = Mathf.CeilToInt(1f / 3f * posibleDoors.Count);
            for (int i = 0; i < size; i++)
            {
                int door = UnityEngine.Random.Range(0, posibleDoors.Count);
                int posX = posibleDoors[door].pos.x;
                int posY = posibleDoors[door].pos.y;
                int doorI = (int)posibleDoors[door].doorDirection;
                int doorJ = doorI == 0 || doorI == 2 ? doorI + 1 : doorI - 1;

                map[posX][posY].doors[doorI] = DoorStates.ForforbiddenHaveDoor;
                map[posX][posY].neighbours[doorI].doors[doorJ] = DoorStates.ForforbiddenHaveDoor;
                posibleDoors.RemoveAt(door);

                if (posibleDoors.Count < 3)
                    break;
            }
        }
    }

    /// <summary>
    /// For each cell in currentNodes, finds the smallest distance among certain neighbours and
    /// stores that value plus one. Eligible neighbours are those reached through a non-forbidden
    /// edge or lying inside the same room; distances of -1 are skipped. Example: an entry cell next
    /// to a cell at distance 3 gets 4. The value 1000 means none was found, and such cells keep
    /// their distance.
    /// </summary>
    void CheckDistance()
    {
        int a = 1000;
        for (int i = 0; i < currentNodes.Count; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                if (currentNodes[i].doors[j] == DoorStates.ForforbiddenHaveDoor
                   && !currentNodes.Contains(currentNodes[i].neighbours[j]))
                    continue;

                if (currentNodes[i].neighbours[j].distance == -1)
                    continue;

                if (currentNodes[i].neighbours[j].distance < a)
                    a = currentNodes[i].neighbours[j].distance;
            }

            if (a == 1000)
                continue;

            // maxDistance tracks the largest value written.
            if (a + 1 > maxDistance)
                maxDistance = a + 1;

            currentNodes[i].distance = a + 1;
            a = 1000;
        }
    }

    /// <summary>
    /// Reconciles edge states over all used cells. Border edges become forbidden first, which keeps
    /// the following checks away from the missing neighbour. Used edges are mirrored onto the
    /// neighbour. Two facing CanHaveDoor edges between used cells become a used door and leave
    /// posibleDoors. An open edge facing a forbidden one becomes forbidden.
    /// </summary>
    void CheckUsedDoors()
    {
        for (int i = 0; i < usedNodes.Count; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                int opDir = j == 0 || j == 2 ? j + 1 : j - 1;

                if (usedNodes[i].neighbours[j] == null)
                {
                    usedNodes[i].doors[j] = DoorStates.ForforbiddenHaveDoor;
                }
                if (usedNodes[i].doors[j] == DoorStates.UsedDoor)
                {
                    usedNodes[i].neighbours[j].doors[opDir] = DoorStates.UsedDoor;
                }
                if (usedNodes[i].doors[j] == DoorStates.CanHaveDoor)
                {
                    if (usedNodes[i].neighbours[j].used
                        && usedNodes[i].neighbours[j].doors[opDir] == DoorStates.CanHaveDoor)
                    {
                        usedNodes[i].doors[j] = DoorStates.UsedDoor;
                        RemoveDoor(usedNodes[i].position, (Direction)j);
                        usedNodes[i].neighbours[j].doors[opDir] = DoorStates.UsedDoor;
                        RemoveDoor(usedNodes[i].neighbours[j].position, (Direction)opDir);
                    }
                    else if (usedNodes[i].neighbours[j].doors[opDir] == DoorStates.ForforbiddenHaveDoor)
                    {
                        usedNodes[i].doors[j] = DoorStates.ForforbiddenHaveDoor;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Removes the first posibleDoors entry with that cell and direction, if there is one.
    /// </summary>
    void RemoveDoor(MapPos pos, Direction direction)
    {
        for (int i = 0; i < posibleDoors.Count; i++)
        {
            if (posibleDoors[i].pos.x == pos.x && posibleDoors[i].pos.y == pos.y && posibleDoors[i].doorDirection == direction)
            {
                posibleDoors.RemoveAt(i);
                return;
            }
        }
    }

    /// <summary>
    /// Turns each roomId from 0 to id - 1 into a prefab instance and a minimap sprite. For each
    /// room it finds the bounding box of its cells and builds the door-slot pattern in the same
    /// layout as Room.doors. It then picks a prefab, positions it at the box centre and updates the
    /// bounds. Afterwards, the minimap callback, LinkRooms and the room statistics run.
    /// </summary>
    void SpawnRooms()
    {
        List<MapNode> nodes = new List<MapNode>();

        int xMin = -1;
        int xMax = -1;
        int yMin = -1;
        int yMax = -1;

        int[] doorAmount = new int[4];

        for (int j = 0; j < id; j++)
        {
            xMin = -1;
            xMax = -1;
            yMin = -1;
            yMax = -1;

            for (int i = 0; i < 4; i++)
            {
                doorAmount[i] = 0;
            }

            nodes.Clear();

            for (int i = 0; i < usedNodes.Count; i++)
            {
                if (usedNodes[i].roomId == j)
                    nodes.Add(usedNodes[i]);
            }

            for (int i = 0; i < nodes.Count; i++)
            {
                if (xMin == -1 || xMin > nodes[i].position.x)
                    xMin = nodes[i].position.x;

                if (yMin == -1 || yMin > nodes[i].position.y)
                    yMin = nodes[i].position.y;

                if (xMax == -1 || xMax < nodes[i].position.x)
                    xMax = nodes[i].position.x;

                if (yMax == -1 || yMax < nodes[i].position.y)
                    yMax = nodes[i].position.y;
            }

            for (int i = 0; i < nodes.Count; i++)
            {
                for (int k = 0; k < 4; k++)
                {
                    if (nodes[i].doors[k] == DoorStates.UsedDoor)
                        doorAmount[k]++;
                }
            }

            // Centre of the bounding box, in cells. Example: cells x 10 to 11 and y 15 to 16 give
            // (10.5, 15.5), placed at (105, 155) with roomSize 10.
            float xCenter = ((float)xMin + (float)xMax) / 2;
            float yCenter = ((float)yMin + (float)yMax) / 2;

            float xMiniMap = xCenter * roomSize;
            float yMiniMap = yCenter * roomSize;

            int xLenght = xMax - xMin + 1;
            int yLenght = yMax - yMin + 1;

            // Slots are top cells by x, bottom cells by x, left cells by y, then right cells by y.
            // Each border cell also records its slot index per side in roomPosition, which
            // LinkRooms reads. Example: in a 2 by 3 room, the bottom edge of the cell at xMin + 1
            // is slot 2 + 1 = 3. The right edge of the cell at yMin + 2 is slot 4 + 3 + 2 = 9.
            bool[] actives = new bool[xLenght * 2 + yLenght * 2];

            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i].position.y == yMax)
                {
                    if (nodes[i].doors[(int)Direction.Top] == DoorStates.UsedDoor)
                    {
                        actives[nodes[i].position.x - xMin] = true;
                    }
                    else
                    {
                        actives[nodes[i].position.x - xMin] = false;
                    }
                    nodes[i].roomPosition[(int)Direction.Top] = nodes[i].position.x - xMin;
                }

                if (nodes[i].position.y == yMin)
                {
                    if (nodes[i].doors[(int)Direction.Bottom] == DoorStates.UsedDoor)
                    {
                        actives[xLenght + (nodes[i].position.x - xMin)] = true;
                    }
                    else
                    {
                        actives[xLenght + (nodes[i].position.x - xMin)] = false;
                    }
                    nodes[i].roomPosition[(int)Direction.Bottom] = xLenght + (nodes[i].position.x - xMin);
                }

                if (nodes[i].position.x == xMin)
                {
                    if (nodes[i].doors[(int)Direction.Left] == DoorStates.UsedDoor)
                    {
                        actives[xLenght * 2 + (nodes[i].position.y - yMin)] = true;
                    }
                    else
                    {
                        actives[xLenght * 2 + (nodes[i].position.y - yMin)] = false;
                    }
                    nodes[i].roomPosition[(int)Direction.Left] = xLenght * 2 + (nodes[i].position.y - yMin);
                }

                if (nodes[i].position.x == xMax)
                {
                    if (nodes[i].doors[(int)Direction.Right] == DoorStates.UsedDoor)
                    {
                        actives[xLenght * 2 + yLenght + (nodes[i].position.y - yMin)] = true;
                    }
                    else
                    {
                        actives[xLenght * 2 + yLenght + (nodes[i].position.y - yMin)] = false;
                    }
                    nodes[i].roomPosition[(int)Direction.Right] = xLenght * 2 + yLenght + (nodes[i].position.y - yMin);
                }
            }

            GameObject room = null;
            Room roomComponent = null;
            // The start room gets its door pattern from actives and counts as explored. It also
            // receives an ActiveWithObject tied to doorInitRoom and becomes the camera's current
            // room. It is the only spawned room left active.
            if (j == 0)
            {
                room = Instantiate(initRoom.gameObject, transform);
                roomComponent = room.GetComponent<Room>();
                roomComponent.SetDoors(actives);
                roomComponent.visibleInMinimap = true;
                SemiSingleton<StatsManager>.Instance.AddRoomExplored();

                room.AddComponent<ActiveWithObject>();
                room.GetComponent<ActiveWithObject>().objectToActivate = doorInitRoom;

                for (int i = 0; i < nodes.Count; i++)
                {
                    nodes[i].room = roomComponent;
                }

                GameObject minimapRoom = Instantiate(minimapRoomPrefab, minimap);
                minimapRoom.SetActive(true);
                minimapRoom.transform.position = new Vector3(xCenter * roomSize, yCenter * roomSize, 0);
                minimapRoom.name = "Minimap - " + room.name;
                // The sprite is sized in cells and scaled by roomSize, so its footprint matches
                // the room's world footprint.
                minimapRoom.GetComponent<SpriteRenderer>().size = new Vector2(roomComponent.width, roomComponent.height);
                minimapRoom.GetComponent<SpriteRenderer>().color = col_initRoom;
                minimapRoom.transform.localScale = new Vector3(roomSize, roomSize, 1);

                GameObject icon = Instantiate(iconPrefab, minimapRoom.transform);
                icon.GetComponent<SpriteRenderer>().sprite = sp_initRoom;

                roomComponent.minimapSprite = minimapRoom.GetComponent<SpriteRenderer>();

                room.transform.position = new Vector3(xMiniMap, yMiniMap, 0);

                if (xMiniMap < border_minX) border_minX = xMiniMap;
                if (xMiniMap > border_maxX) border_maxX = xMiniMap;
                if (yMiniMap < border_minY) border_minY = yMiniMap;
                if (yMiniMap > border_maxY) border_maxY = yMiniMap;

                SemiSingleton<MiniMapManager>.Instance.minimapRooms.Add(minimapRoom);

                // Door markers are placed in the minimap sprite's local space, with the room
                // centred on 0. Top slot k sits at x = -width/2 + k + 0.5, so a width of 2 gives x
                // -0.5 and 0.5. Side markers use a vertical scale and are shifted down by 0.23.
                for (int i = 0; i < roomComponent.doors.Length; i++)
                {
                    if (roomComponent.doors[i].active == false)
                        continue;

                    GameObject door = Instantiate(doorSprite, minimapRoom.transform);
                    float x = 0;
                    float y = 0;

                    int iDoor;

                    if (i < roomComponent.width)
                    {
                        door.transform.localScale = new Vector3(2, 1, 1);
                        iDoor = i;
                        x = -roomComponent.width / 2f + iDoor * 1 + 0.5f;
                        y = roomComponent.height / 2f - 0.05f;
                    }
                    else if (i < roomComponent.width * 2)
                    {
                        door.transform.localScale = new Vector3(2, 1, 1);
                        iDoor = i - roomComponent.width;
                        x = -roomComponent.width / 2f + iDoor * 1 + 0.5f;
                        y = -(roomComponent.height / 2f - 0.05f);
                    }
                    else if (i < roomComponent.width * 2 + roomComponent.height)
                    {
                        door.transform.localScale = new Vector3(1, 2, 1);
                        iDoor = i - roomComponent.width * 2;
                        x = -(roomComponent.width / 2f - 0.05f);
                        y = -roomComponent.height / 2f + iDoor * 1 + 0.5f;
                        y -= .23f;
                    }
                    else
                    {
                        door.transform.localScale = new Vector3(1, 2, 1);
                        iDoor = i - (roomComponent.width * 2 + roomComponent.height);
                        x = roomComponent.width / 2f - 0.05f;
                        y = -roomComponent.height / 2f + iDoor * 1 + 0.5f;
                        y -= .23f;
                    }

                    door.transform.localPosition = new Vector3(x, y, 0);
                }

                Camera.main.GetComponent<CameraController>().SetActualRoom(roomComponent);
            }
            else if (j == finalRoomId)
            {
                if (nodes.Count != 1)
                {
                    Debug.LogError("FINAL COUNT NO ES 1!: " + nodes.Count);
                }
                int dir = -1;
                for (int i = 0; i < 4; i++)
                {
                    if (nodes[0].doors[i] == DoorStates.UsedDoor)
                    {
                        dir = i;
                        break;
                    }
                }

                if (dir == -1)
                {
                    Debug.LogError("DIR ES -1!");
                }

                if (GamePlayManager.Instance.GetStage() == 3 && GamePlayManager.Instance.GetLvl() == 3)
                {
                    room = Instantiate(finalRooms[dir + 4].gameObject, transform);
                }
                else
                {
                    room = Instantiate(finalRooms[dir].gameObject, transform);
                }
                roomComponent = room.GetComponent<Room>();

                for (int i = 0; i < nodes.Count; i++)
                {
                    nodes[i].room = roomComponent;
                }

                room.transform.position = new Vector3(xMiniMap, yMiniMap, 0);

                if (xMiniMap < border_minX) border_minX = xMiniMap;
                if (xMiniMap > border_maxX) border_maxX = xMiniMap;
                if (yMiniMap < border_minY) border_minY = yMiniMap;
                if (yMiniMap > border_maxY) border_maxY = yMiniMap;

                GameObject minimapRoom = Instantiate(minimapRoomPrefab, minimap);
                minimapRoom.transform.position = new Vector3(xCenter * roomSize, yCenter * roomSize, 0);
                minimapRoom.name = "Minimap - " + room.name;
                minimapRoom.GetComponent<SpriteRenderer>().size = new Vector2(roomComponent.width, roomComponent.height);
                minimapRoom.GetComponent<SpriteRenderer>().color = col_endRoom;
                minimapRoom.transform.localScale = new Vector3(roomSize, roomSize, 1);

                roomComponent.minimapSprite = minimapRoom.GetComponent<SpriteRenderer>();

                GameObject icon = Instantiate(iconPrefab, minimapRoom.transform);
                icon.GetComponent<SpriteRenderer>().sprite = sp_endRoom;

                SemiSingleton<MiniMapManager>.Instance.minimapRooms.Add(minimapRoom);

                for (int i = 0; i < roomComponent.doors.Length; i++)
                {
                    if (roomComponent.doors[i].active == false)
                        continue;

                    GameObject door = Instantiate(doorSprite, minimapRoom.transform);
                    float x = 0;
                    float y = 0;

                    int iDoor;

                    if (i < roomComponent.width)
                    {
                        door.transform.localScale = new Vector3(2, 1, 1);
                        iDoor = i;
                        x = -roomComponent.width / 2f + iDoor * 1 + 0.5f;
                        y = roomComponent.height / 2f - 0.05f;
                    }
                    else if (i < roomComponent.width * 2)
                    {
                        door.transform.localScale = new Vector3(2, 1, 1);
                        iDoor = i - roomComponent.width;
                        x = -roomComponent.width / 2f + iDoor * 1 + 0.5f;
                        y = -(roomComponent.height / 2f - 0.05f);
                    }
                    else if (i < roomComponent.width * 2 + roomComponent.height)
                    {
                        door.transform.localScale = new Vector3(1, 2, 1);
                        iDoor = i - roomComponent.width * 2;
                        x = -(roomComponent.width / 2f - 0.05f);
                        y = -roomComponent.height / 2f + iDoor * 1 + 0.5f;
                        y -= .23f;
                    }
                    else
                    {
                        door.transform.localScale = new Vector3(1, 2, 1);
                        iDoor = i - (roomComponent.width * 2 + roomComponent.height);
                        x = roomComponent.width / 2f - 0.05f;
                        y = -roomComponent.height / 2f + iDoor * 1 + 0.5f;
                        y -= .23f;
                    }

                    door.transform.localPosition = new Vector3(x, y, 0);
                }

                room.SetActive(false);
            }

            else
            {
                // Fallback chain for all other rooms: an exact size and door-pattern match in
                // normalRooms, then closeRooms, then littleCloseRooms, then a general room for the
                // footprint.
                Room[] roomArray = normalRooms;
                int specificRoom = FindSpecificRoom(xLenght, yLenght, actives);
                if (specificRoom == -1)
                {
                    specificRoom = FindCloseRoom(xLenght, yLenght, actives);
                    roomArray = closeRooms;
                }

                if (specificRoom == -1)
                {
                    specificRoom = FindLittleRoom(xLenght, yLenght, actives);
                    roomArray = littleCloseRooms;
                }

                // Records the footprint and door pattern of every room other than the start and
                // final ones.
                RoomStatistics.Instance.Add(xLenght, yLenght, actives);

                if (specificRoom == -1)
                {
                    // Example: a 2 by 3 footprint reads generalRooms[(2 - 1) * 3 + (3 - 1)], which
                    // is generalRooms[5].
                    room = Instantiate(generalRooms[(xLenght - 1) * 3 + (yLenght - 1)], transform);
                    roomComponent = room.GetComponent<Room>();
                    // General rooms get their doors and walls set from the pattern. Matched
                    // prefabs are used unchanged, because their door flags already equal actives.
                    roomComponent.SetDoors(actives);

                    roomComponent.GetComponent<GeneralRoom>().ActivateWalls();

                    for (int i = 0; i < nodes.Count; i++)
                    {
                        nodes[i].room = roomComponent;
                    }
                }
                else
                {
                    room = Instantiate(roomArray[specificRoom].gameObject, transform);
                    roomComponent = room.GetComponent<Room>();

                    for (int i = 0; i < nodes.Count; i++)
                    {
                        nodes[i].room = roomComponent;
                    }
                }

                if (room != null)
                {
                    room.transform.position = new Vector3(xMiniMap, yMiniMap, 0);

                    if (xMiniMap < border_minX) border_minX = xMiniMap;
                    if (xMiniMap > border_maxX) border_maxX = xMiniMap;
                    if (yMiniMap < border_minY) border_minY = yMiniMap;
                    if (yMiniMap > border_maxY) border_maxY = yMiniMap;

                    GameObject minimapRoom = Instantiate(minimapRoomPrefab, minimap);
                    minimapRoom.transform.position = new Vector3(xCenter * roomSize, yCenter * roomSize, 0);
                    minimapRoom.name = "Minimap - " + room.name;
                    minimapRoom.GetComponent<SpriteRenderer>().size = new Vector2(roomComponent.width, roomComponent.height);
                    minimapRoom.GetComponent<SpriteRenderer>().color = Color.white;
                    minimapRoom.transform.localScale = new Vector3(roomSize, roomSize, 1);

                    roomComponent.minimapSprite = minimapRoom.GetComponent<SpriteRenderer>();

                    SemiSingleton<MiniMapManager>.Instance.minimapRooms.Add(minimapRoom);

                    for (int i = 0; i < roomComponent.doors.Length; i++)
                    {
                        if (roomComponent.doors[i].active == false)
                            continue;

                        GameObject door = Instantiate(doorSprite, minimapRoom.transform);
                        float x = 0;
                        float y = 0;

                        int iDoor;

                        if (i < roomComponent.width)
                        {
                            door.transform.localScale = new Vector3(2, 1, 1);
                            iDoor = i;
                            x = -roomComponent.width / 2f + iDoor * 1 + 0.5f;
                            y = roomComponent.height / 2f - 0.05f;
                        }
                        else if (i < roomComponent.width * 2)
                        {
                            door.transform.localScale = new Vector3(2, 1, 1);
                            iDoor = i - roomComponent.width;
                            x = -roomComponent.width / 2f + iDoor * 1 + 0.5f;
                            y = -(roomComponent.height / 2f - 0.05f);
                        }
                        else if (i < roomComponent.width * 2 + roomComponent.height)
                        {
                            door.transform.localScale = new Vector3(1, 2, 1);
                            iDoor = i - roomComponent.width * 2;
                            x = -(roomComponent.width / 2f - 0.05f);
                            y = -roomComponent.height / 2f + iDoor * 1 + 0.5f;
                            y -= .23f;
                        }
                        else
                        {
                            door.transform.localScale = new Vector3(1, 2, 1);
                            iDoor = i - (roomComponent.width * 2 + roomComponent.height);
                            x = roomComponent.width / 2f - 0.05f;
                            y = -roomComponent.height / 2f + iDoor * 1 + 0.5f;
                            y -= .23f;
                        }

                        door.transform.localPosition = new Vector3(x, y, 0);
                    }

                    // Every room except the start room is left inactive.
                    room.SetActive(false);
                }
            }
        }

        if (minimapFunction != null)
            minimapFunction.Invoke(new Vector2(border_minX, border_minY), new Vector2(border_maxX, border_maxY));

        // Linking needs every cell's room and roomPosition, so it runs after all rooms are
        // spawned.
        LinkRooms();

        // Passes id, the number of room ids issued, as the number of rooms available.
        SemiSingleton<StatsManager>.Instance.AddRoomsAvailable(id);
    }

    /// <summary>
    /// Returns the index of a random normalRooms prefab whose width and height equal the footprint
    /// and whose door slots each have an active flag equal to the pattern. Returns -1 when none
    /// matches.
    /// </summary>
    int FindSpecificRoom(int width, int height, bool[] active)
    {
        bool isOk = false;

        List<int> specRooms = new List<int>();

        for (int i = 0; i < normalRooms.Length; i++)
        {
            if (normalRooms[i].width != width || normalRooms[i].height != height)
                continue;

            isOk = true;

            for (int k = 0; k < normalRooms[i].doors.Length; k++)
            {
                if (normalRooms[i].doors[k].active != active[k])
                {
                    isOk = false;
                    break;
                }
            }

            if (isOk)
            {
                specRooms.Add(i);
            }
        }

        if (specRooms.Count > 0)
        {
            int roomPos = UnityEngine.Random.Range(0, specRooms.Count);
            return specRooms[roomPos];
        }
        return -1;
    }

    /// <summary>
    /// Same exact match, over closeRooms.
    /// </summary>
    int FindCloseRoom(int width, int height, bool[] active)
    {
        bool isOk = false;

        List<int> specRooms = new List<int>();

        for (int i = 0; i < closeRooms.Length; i++)
        {
            if (closeRooms[i].width != width || closeRooms[i].height != height)
                continue;

            isOk = true;

            for (int k = 0; k < closeRooms[i].doors.Length; k++)
            {
                if (closeRooms[i].doors[k].active != active[k])
                {
                    isOk = false;
                    break;
                }
            }

            if (isOk)
            {
                specRooms.Add(i);
            }
        }

        if (specRooms.Count > 0)
        {
            int roomPos = UnityEngine.Random.Range(0, specRooms.Count);
            return specRooms[roomPos];
        }
        return -1;
    }

    /// <summary>
    /// Same exact match, over littleCloseRooms.
    /// </summary>
    int FindLittleRoom(int width, int height, bool[] active)
    {
        bool isOk = false;

        List<int> specRooms = new List<int>();

        for (int i = 0; i < littleCloseRooms.Length; i++)
        {
            if (littleCloseRooms[i].width != width || littleCloseRooms[i].height != height)
                continue;

            isOk = true;

            for (int k = 0; k < littleCloseRooms[i].doors.Length; k++)
            {
                if (littleCloseRooms[i].doors[k].active != active[k])
                {
                    isOk = false;
                    break;
                }
            }

            if (isOk)
            {
                specRooms.Add(i);
            }
        }

        if (specRooms.Count > 0)
        {
            int roomPos = UnityEngine.Random.Range(0, specRooms.Count);
            return specRooms[roomPos];
        }
        return -1;
    }

    /// <summary>
    /// For every used edge, points the owning room's door slot at the neighbour's room. It also
    /// points that slot at the neighbour room's door slot on the opposite side, located through
    /// each cell's roomPosition.
    /// </summary>
    void LinkRooms()
    {
        for (int i = 0; i < usedNodes.Count; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                int opDir = j == 0 || j == 2 ? j + 1 : j - 1;

                if (usedNodes[i].doors[j] == DoorStates.UsedDoor)
                {
                    usedNodes[i].room.doors[usedNodes[i].roomPosition[j]].room = usedNodes[i].neighbours[j].room;
                    usedNodes[i].room.doors[usedNodes[i].roomPosition[j]].otherRoomDoor =
                        usedNodes[i].neighbours[j].room.doors[usedNodes[i].neighbours[j].roomPosition[opDir]];
                }
            }
        }
    }

    /// <summary>
    /// Lower corner of the spawned room centres, in world units.
    /// </summary>
    public Vector2 GetMinVector()
    {
        return new Vector2(border_minX, border_minY);
    }

    /// <summary>
    /// Upper corner of those centres.
    /// </summary>
    public Vector2 GetMaxVector()
    {
        return new Vector2(border_maxX, border_maxY);
    }
}
