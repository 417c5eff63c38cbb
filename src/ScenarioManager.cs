/*
 * Builds and serves the order of terrain pieces along the track, moving through forest, water and
 * desert stretches. Awake finds the TerrainManager on "Game Manager", records where each
 * transition piece sits among the straight pieces, and prebuilds three random piece lists for each
 * of forest, water and desert. StepToNext is a state machine called once per piece: it walks the
 * current list, returns a transition piece when a land list ends, then picks a random list of the
 * next terrain. Entering water sets Globals.gameStats.isInBossMode, and water repeats its list
 * until that flag reads false. Awake must run before the first StepToNext.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScenarioManager : MonoBehaviour
{
    /// <summary>
    /// Both bounds go to the int overload of Random.Range, which excludes the upper bound, so
    /// forest and desert lists hold 10 to 14 items.
    /// </summary>
    private int minScenarioSize = 10;
    private int maxScenarioSize = 15;

    /// <summary>
    /// Indexes into terrainManager.goStraightTerrains of the pieces tagged with each transition
    /// name; an index stays 0 when no straight piece carries that tag.
    /// </summary>
    private int forestToWaterIndex = 0;
    private int waterToForestIndex = 0;
    private int desertToWaterIndex = 0;
    private int waterToDesertIndex = 0;

    TerrainManager terrainManager;
    List<List<ScenarioItem>> forestScenarios = new List<List<ScenarioItem>>();
    List<List<ScenarioItem>> waterScenarios = new List<List<ScenarioItem>>();
    List<List<ScenarioItem>> desertScenarios = new List<List<ScenarioItem>>();

    /// <summary>
    /// Selects which of the three prebuilt lists of the current terrain is in use, while
    /// currentScenarioIndex is the position inside that list.
    /// </summary>
    private int currentScenarioListIndex;
    private TerrainType currentTerrainType = TerrainType.Forest;
    /// <summary>
    /// Land terrain that led into the current water stretch, so that leaving water goes to the
    /// other land terrain.
    /// </summary>
    private TerrainType lastTerrainType = TerrainType.Forest;
    /// <summary>
    /// Starts at -1 so that the first forest call increments it to 0 and returns item 0 of list 0,
    /// which is the list built with initial set.
    /// </summary>
    private int currentScenarioIndex = -1;

    private void Awake()
    {
        terrainManager = GameObject.Find("Game Manager").GetComponent(typeof(TerrainManager)) as TerrainManager;

        // Each match overwrites the stored index, so if several straight pieces share a transition
        // tag, the last one found is used.
        for (int i = 0; i < terrainManager.goStraightTerrains.Count; i++)
        {
            GameObject terrainItem = terrainManager.goStraightTerrains[i];
            if (terrainItem.tag == TerrainType.ForestToWater.ToString())
            {
                forestToWaterIndex = i;
            }
            else if (terrainItem.tag == TerrainType.WaterToForest.ToString())
            {
                waterToForestIndex = i;
            }
            else if (terrainItem.tag == TerrainType.DesertToWater.ToString())
            {
                desertToWaterIndex = i;
            }
            else if (terrainItem.tag == TerrainType.WaterToDesert.ToString())
            {
                waterToDesertIndex = i;
            }
        }

        forestScenarios.Clear();
        waterScenarios.Clear();
        desertScenarios.Clear();

        // The initial flag makes this list start with the first two forest terrains in
        // GetAllTerrains order. Because the state starts as Forest with list index 0, this is the
        // list the game opens with.
        forestScenarios.Add(CreateScenario(TerrainType.Forest, true));
        forestScenarios.Add(CreateScenario(TerrainType.Forest));
        forestScenarios.Add(CreateScenario(TerrainType.Forest));

        // Each water list holds every water terrain exactly once, unlike the land lists, which
        // draw with repeats.
        waterScenarios.Add(CreateWaterScenario());
        waterScenarios.Add(CreateWaterScenario());
        waterScenarios.Add(CreateWaterScenario());

        desertScenarios.Add(CreateScenario(TerrainType.Desert));
        desertScenarios.Add(CreateScenario(TerrainType.Desert));
        desertScenarios.Add(CreateScenario(TerrainType.Desert));
    }

    // Get the next terrain item
    public ScenarioItem StepToNext()
    {
        // Land branch: for a 12-item forest list, calls with the index at -1 to 10 return items 0
        // to 11. The call with the index at 11 switches to ForestToWater and returns that
        // transition piece. An empty list (Count 0) matches at -1 and goes straight to the
        // transition.
        if (currentTerrainType == TerrainType.Forest)
        {
            if (currentScenarioIndex == forestScenarios[currentScenarioListIndex].Count - 1)
            {
                currentTerrainType = TerrainType.ForestToWater;
                return new ScenarioItem(TerrainDirection.Straight, forestToWaterIndex);
            }
            else
            {
                currentScenarioIndex++;
                return forestScenarios[currentScenarioListIndex][currentScenarioIndex];
            }
        }
        else if (currentTerrainType == TerrainType.Desert)
        {
            if (currentScenarioIndex == desertScenarios[currentScenarioListIndex].Count - 1)
            {
                currentTerrainType = TerrainType.DesertToWater;
                return new ScenarioItem(TerrainDirection.Straight, desertToWaterIndex);
            }
            else
            {
                currentScenarioIndex++;
                return desertScenarios[currentScenarioListIndex][currentScenarioIndex];
            }
        }
        else if (currentTerrainType == TerrainType.Water)
        {
            // While boss mode stays on, water loops its own list. Once the flag is false, the next
            // call leaves water and returns the transition piece to the land terrain not visited
            // last.
            if (Globals.gameStats.isInBossMode == false)
            {
                // Trace from the start: forest leads to water with lastTerrainType still Forest,
                // so the next exit is WaterToDesert and lastTerrainType becomes Desert. After the
                // desert stretch, the next water exit is WaterToForest, so the two land terrains
                // alternate.
                if (lastTerrainType == TerrainType.Forest)
                {
                    currentTerrainType = TerrainType.WaterToDesert;
                    lastTerrainType = TerrainType.Desert;
                    return new ScenarioItem(TerrainDirection.Straight, waterToDesertIndex);
                }
                else
                {
                    currentTerrainType = TerrainType.WaterToForest;
                    lastTerrainType = TerrainType.Forest;
                    return new ScenarioItem(TerrainDirection.Straight, waterToForestIndex);
                }
            }
            else
            {
                // The modulo wraps the walk. With 5 water items and the index at 4, (4 + 1) % 5
                // gives 0, and the list starts over.
                currentScenarioIndex = (currentScenarioIndex + 1) % waterScenarios[currentScenarioListIndex].Count;
                return waterScenarios[currentScenarioListIndex][currentScenarioIndex];
            }
        }
        else if (currentTerrainType == TerrainType.ForestToWater)
        {
            // The call after a transition piece enters the next terrain: it turns boss mode on,
            // picks a random list (Random.Range excludes Count, so 0 to 2) and returns that list's
            // first item.
            Globals.gameStats.isInBossMode = true;
            currentTerrainType = TerrainType.Water;
            currentScenarioListIndex = Random.Range(0, waterScenarios.Count);
            currentScenarioIndex = 0;
            return waterScenarios[currentScenarioListIndex][currentScenarioIndex];
        }
        else if (currentTerrainType == TerrainType.WaterToForest)
        {
            currentTerrainType = TerrainType.Forest;
            currentScenarioListIndex = Random.Range(0, forestScenarios.Count);
            currentScenarioIndex = 0;
            return forestScenarios[currentScenarioListIndex][currentScenarioIndex];
        }
        else if (currentTerrainType == TerrainType.DesertToWater)
        {
            Globals.gameStats.isInBossMode = true;
            currentTerrainType = TerrainType.Water;
            currentScenarioListIndex = Random.Range(0, waterScenarios.Count);
            currentScenarioIndex = 0;
            return waterScenarios[currentScenarioListIndex][currentScenarioIndex];
        }
        else if (currentTerrainType == TerrainType.WaterToDesert)
        {
            currentTerrainType = TerrainType.Desert;
            currentScenarioListIndex = Random.Range(0, desertScenarios.Count);
            currentScenarioIndex = 0;
            return desertScenarios[currentScenarioListIndex][currentScenarioIndex];
        }
        else
        {
            // Any other terrain type value falls back to a random forest list.
            currentTerrainType = TerrainType.Forest;
            currentScenarioListIndex = Random.Range(0, forestScenarios.Count);
            currentScenarioIndex = 0;
            return forestScenarios[currentScenarioListIndex][currentScenarioIndex];
        }
    }

    // Create a water scenario
    List<ScenarioItem> CreateWaterScenario()
    {
        // Fewer than four water terrains gives an empty list with a log message.
        List<ScenarioItem> allWaters = GetAllTerrains(TerrainType.Water);
        if (allWaters.Count < 4)
        {
            Debug.Log("Add more water terrain");
            return new List<ScenarioItem>();
        }

        List<int> avaliableIndexes = new List<int>();
        for (int i = 0; i < allWaters.Count; i++)
        {
            avaliableIndexes.Add(i);
        }

        List<int> selectedIndexes = new List<int>();

        // Draws indexes without replacement. The first draw, made while nothing has been removed
        // yet, always takes index 0; later draws are random, and the one index left over is
        // appended after the loop. With 5 waters the result is 0 followed by a random order of 1
        // to 4.
        while (avaliableIndexes.Count > 1)
        {
            if (avaliableIndexes.Count == allWaters.Count)
            {
                int index = 0;
                selectedIndexes.Add(avaliableIndexes[index]);
                avaliableIndexes.RemoveAt(index);
            }
            else
            {
                int index = Random.Range(0, avaliableIndexes.Count);
                selectedIndexes.Add(avaliableIndexes[index]);
                avaliableIndexes.RemoveAt(index);
            }
        }

        selectedIndexes.Add(avaliableIndexes[0]);

        List<ScenarioItem> scenarioItems = new List<ScenarioItem>();
        for (int i = 0; i < selectedIndexes.Count; i++)
        {
            scenarioItems.Add(allWaters[selectedIndexes[i]]);
        }

        return scenarioItems;
    }

    // Create a forest or desert scenario
    List<ScenarioItem> CreateScenario(TerrainType type, bool initial = false)
    {
        // Lists with fewer than four candidates come back empty. At least three are needed to
        // always have a draw that avoids the two excluded items, so the retry loop below always
        // ends.
        List<ScenarioItem> allTerrains = GetAllTerrains(type);
        if (allTerrains.Count < 4)
        {
            Debug.Log("Add more terrain of type: " + type.ToString());
            return new List<ScenarioItem>();
        }

        List<ScenarioItem> scenarioItems = new List<ScenarioItem>();
        int scenarioSize = Random.Range(minScenarioSize, maxScenarioSize);

        // Draws a random terrain each pass and keeps it only if it differs (by !=) from the last
        // two kept items, so no piece repeats within any three in a row. A rejected draw simply
        // loops again.
        while (scenarioSize != scenarioItems.Count)
        {
            int index = Random.Range(0, allTerrains.Count);
            if (scenarioItems.Count == 0)
            {
                // With initial set, the first two items are forced to candidates 0 and 1 instead
                // of random ones.
                if (initial)
                {
                    index = 0;
                }
                scenarioItems.Add(allTerrains[index]);
            }
            else if (scenarioItems.Count == 1)
            {
                if (initial)
                {
                    index = 1;
                }
                if (scenarioItems[0] != allTerrains[index])
                {
                    scenarioItems.Add(allTerrains[index]);
                }
            }
            else
            {
                if (scenarioItems[scenarioItems.Count - 1] != allTerrains[index]
                    && scenarioItems[scenarioItems.Count - 2] != allTerrains[index])
                {
                    scenarioItems.Add(allTerrains[index]);
                }
            }
        }

        return scenarioItems;
    }

    // Get all terrains by type
    List<ScenarioItem> GetAllTerrains(TerrainType type)
    {
        // Collects the straight, then left-turn, then right-turn pieces whose tag equals the enum
        // name. Each ScenarioItem pairs a direction with an index into that direction's own list,
        // so equal indexes in different directions name different pieces.
        List<ScenarioItem> allItems = new List<ScenarioItem>();
        for (int i = 0; i < terrainManager.goStraightTerrains.Count; i++)
        {
            GameObject terrainItem = terrainManager.goStraightTerrains[i];
            if (terrainItem.tag == type.ToString())
            {
                allItems.Add(new ScenarioItem(TerrainDirection.Straight, i));
            }
        }
        for (int i = 0; i < terrainManager.turnLeftTerrains.Count; i++)
        {
            GameObject terrainItem = terrainManager.turnLeftTerrains[i];
            if (terrainItem.tag == type.ToString())
            {
                allItems.Add(new ScenarioItem(TerrainDirection.Left, i));
            }
        }
        for (int i = 0; i < terrainManager.turnRightTerrains.Count; i++)
        {
            GameObject terrainItem = terrainManager.turnRightTerrains[i];
            if (terrainItem.tag == type.ToString())
            {
                allItems.Add(new ScenarioItem(TerrainDirection.Right, i));
            }
        }

        return allItems;
    }
}
