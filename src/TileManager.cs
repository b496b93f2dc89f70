/*
 * Builds a track by chaining tile prefabs end to end, placing each at the previous tile's child
 * named End. Start lays seven tiles, the first two from prefab 0. TileCollider calls SpawnTile
 * whenever the player crosses a tile's trigger. Update trims the oldest tile once ten are active,
 * may drop one ring above a tile, and sets readyEnding once MaxTile tiles exist. The spawn after
 * that places the end planet instead of a tile.
 */
using System.Collections.Generic;
using UnityEngine;

public class TileManager : MonoBehaviour
{
    public GameObject ring;
    private int ringNum;
    private int randRing;
    private bool isRing;

    public GameObject[] TilePrefabs;
    public GameObject EndPlanet;

    private GameObject PlayerObject;


    /// <summary>
    /// These counts are static and shared by all instances, and Start resets them.
    /// </summary>
    private static int TotalTileCount;
    private static int TileLabel;
    private int TilesOnScreen = 7;

    public int MaxTile;


    private int LastTile;

    public bool readyEnding;

    private List<GameObject> ActiveTiles;

    // Use this for initialization
    void Start()
    {
        TotalTileCount = 0;
        TileLabel = 0;
        ActiveTiles = new List<GameObject>();
        isRing = false;

        // The int overload excludes the upper bound, so ringNum falls in 7 to MaxTile-2.
        ringNum = Random.Range(7, MaxTile-1);
        // Values 5 to 9 out of 0 to 9 allow the ring, about half the time.
        randRing = Random.Range(0, 10);

        for (int i = 0; i < TilesOnScreen; i++)
        {
            if (i < 2)
            {
                SpawnTile(0);
            }
            else
            {
                SpawnTile();
            }
        }


    }

    void Update()
    {
        // 타일 배열의 길이가 10이상이 되면,
        if (TileLabel >= 10)
        {
            //뒤쪽 타일을 지워준다.
            //현재 위치에서 멀어지는 뒤쪽 타일 부터 destroy 주기.
            DeleteTile();
        }

        // Places the ring at most once, on a frame when the total count equals ringNum.
        if (randRing >= 5 && !isRing && ringNum == TotalTileCount)
        {
            InsRing();
            isRing = true;
        }

        if (TotalTileCount == MaxTile)
        {
            readyEnding = true;
        }

    }

    public void SpawnTile(int TileIndex = -1)
    {
        // 맥스 타일카운트보다, 토탈 타일 카운트가 작을 때.
        if (MaxTile > TotalTileCount)
        {
            GameObject AddTile = null;
            // TilePrefabs의 정의된 갯수만큼에서 (0~TilePrefabs수 만큼에서) 타일을 랜덤으로 뽑아온다. 
            if (TileIndex == -1)
                AddTile = Instantiate(TilePrefabs[RandomTileIndex()]);
            else
                AddTile = Instantiate(TilePrefabs[TileIndex]);
            // 뽑은 타일의 위치를 타일 매니져가 존재하는 위치로 초기화 시킨다.
            AddTile.transform.SetParent(transform);

            // The first tile sits at the manager's position, and each later tile sits at the End
            // marker of the last active tile.
            if (TileLabel == 0)
            {
                AddTile.transform.position = transform.position;
            }
            else if (TileLabel >= 1)
            {

                // TileLabel always equals ActiveTiles.Count, because SpawnTile and DeleteTile
                // change both together.
                AddTile.transform.position = ActiveTiles[TileLabel - 1].transform.Find("End").position;

            }

            ActiveTiles.Add(AddTile);

            TotalTileCount++;
            TileLabel++;
        }
        // 맥스 타일카운트, 토탈타일카운트가 일치할 때.
        else if (MaxTile == TotalTileCount)
        {
            //엔딩 행성을 소환시킨다.
            GameObject AddTile = Instantiate(EndPlanet);
            // The planet is offset from the last End marker by (-4, +5, +12) and is not added to
            // ActiveTiles. Pushing TotalTileCount past MaxTile stops all further spawns.
            float posx = ActiveTiles[TileLabel - 1].transform.Find("End").position.x;
            float posy = ActiveTiles[TileLabel - 1].transform.Find("End").position.y;
            float posz = ActiveTiles[TileLabel - 1].transform.Find("End").position.z;
            AddTile.transform.position = new Vector3(posx-4, posy +5,posz+12);

            TotalTileCount++;
        }
    }

    public void DeleteTile()
    {
        // Index 0 holds the oldest tile, the one furthest behind.
        Destroy(ActiveTiles[0]);
        ActiveTiles.RemoveAt(0);
        TileLabel--;
    }

    private int RandomTileIndex()
    {
        if (TilePrefabs.Length <= 1)
            return 0;

        // Starting from LastTile forces at least one draw and rerolls until the pick differs from
        // the previous random pick.
        int rndIdx = LastTile;
        while (rndIdx == LastTile)
            rndIdx = Random.Range(0, TilePrefabs.Length);

        LastTile = rndIdx;
        return rndIdx;
    }

    public bool IsOver()
    {
        // Returns true up to and including the spawn that places the end planet.
        if (MaxTile >= TotalTileCount)
            return true;
        else return false;
    }

    private void InsRing()
    {
        GameObject ringClone = Instantiate(ring);
        // The upper bound is excluded, so the offset is -2 to 1.
        int spot = Random.Range(-2, 2);

        // Places the ring relative to the sixth active tile.
        ringClone.transform.position = new Vector3(ActiveTiles[5].transform.position.x +spot,
            ActiveTiles[5].transform.position.y + 4,
            ActiveTiles[5].transform.position.z);

    }
}
