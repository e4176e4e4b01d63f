/*
 * Places a level's pins, diamonds and obstacles by copying positions from template Level objects
 * onto a fixed set of scene objects owned by Game. Levels are grouped by LevelConfig, each
 * covering a strike range. Randomize picks the group for the current strike count, steps a shared
 * counter through it and applies the level. It remembers the previous level so ResetPrevLevel can
 * apply it again. Awake shuffles every group once and resets the counter. The inspector buttons
 * rebuild the config list, preview a level, reshuffle, or recolour the template objects.
 */
using System.Collections.Generic;
using UnityEngine;


public class LevelManager : MonoBehaviour
{
	public Mesh PinsLevelEditorMesh;
	
	public bool IsDebugEnabled;


	public Material PinMaterial, PinDestMaterial, ObstacleMaterial,
        Diamond1Material, Diamond2Material;
	
    
	[EasyEditor.Inspector(group = "Levels Positions")]
	public Game Game;
    /// <summary>
    /// Searched in order by getLevelByStrikes; the first config whose range contains the strike
    /// count wins.
    /// </summary>
    public LevelConfig[] LevelsConfig;
	public Level TutorialLevel;

    /// <summary>
    /// One counter is shared by all configs, so moving between strike ranges does not restart at a
    /// config's first level.
    /// </summary>
    private int m_RandomLevelPosition;
    private Level m_PrevLevel;
    private Level m_CurrentLevel;

    [EasyEditor.Inspector(group = "Editor Button")]
    public int CurrentStrike = 1;

    [EasyEditor.Inspector(group = "Editor Button")]
    public void RebuildLevels()
    {
        LevelsConfig = GetComponentsInChildren<LevelConfig>();
    }

    [EasyEditor.Inspector(group = "Editor Button")]
    public void RandomizePins()
    {
        Randomize(null,CurrentStrike);
    }

    [EasyEditor.Inspector(group = "Editor Button")]
    public void ShuffelLevelsList()
    {
        shuffleAll();
    }

    [EasyEditor.Inspector(group = "Editor Button")]
    public void SetMaterials()
    {
        // Assigns sharedMaterial, so the templates are recoloured without creating per-renderer
        // material copies. Move targets and rotate pivots share PinDestMaterial, and all four
        // obstacle kinds share ObstacleMaterial.
        foreach (var config in LevelsConfig)
        {
            foreach (var level in config.Levels)
            {
                foreach (var pin in level.PinsTransformPositions)
                {
                    pin.GetComponent<MeshRenderer>().sharedMaterial = PinMaterial;
                    if (pin.MoveDest != null)
                    {
                        pin.MoveDest.GetComponent<MeshRenderer>().sharedMaterial = PinDestMaterial;
                    }

                    if (pin.RotatePivot != null)
                    {
                        pin.RotatePivot.GetComponent<MeshRenderer>().sharedMaterial = PinDestMaterial;
                    }

                }

                foreach (var level1Diamond in level.Diamond1)
                {
                    level1Diamond.GetComponent<MeshRenderer>().sharedMaterial = Diamond1Material;
                }

                foreach (var level2Diamond in level.Diamond2)
                {
                    level2Diamond.GetComponent<MeshRenderer>().sharedMaterial = Diamond2Material;
                }
                
                if (level.ObstaclePosition != null)
                {
                    level.ObstaclePosition.GetComponent<MeshRenderer>().sharedMaterial = ObstacleMaterial;
                }
                if (level.MovingObstaclePosition != null)
                {
                    level.MovingObstaclePosition.GetComponent<MeshRenderer>().sharedMaterial = ObstacleMaterial;
                }
                if (level.HalfCirclePosition != null)
                {
                    level.HalfCirclePosition.GetComponent<MeshRenderer>().sharedMaterial = ObstacleMaterial;
                }

                if (level.RotatingWallPosition != null)
                {
                    level.RotatingWallPosition.GetComponent<MeshRenderer>().sharedMaterial = ObstacleMaterial;
                }

            }
        }
    }


    private void Awake()
    {
        shuffleAll();
    }

    private void shuffleAll()
    {
        m_RandomLevelPosition = 0;
        foreach (LevelConfig config in LevelsConfig)
        {
            config.Shuffle();
        }
    }

    public void ResetPrevLevel()
	{
		// With no previous level, the level for 5 strikes is applied instead, which also advances
		// the shared counter. The situation is logged as an error.
		if (m_PrevLevel == null)
		{
			m_PrevLevel = getLevelByStrikes(5);
			Debug.LogError("Something went wrong...Prev Level is null");
		}
		setLevelObjects(m_PrevLevel);
	}

	public void SetTutorialLevel(Game i_Game)
	{
		Randomize(i_Game, 1, TutorialLevel);
	}

    /// <summary>
    /// A non-null i_Game replaces the Game in use, and a non-null i_Level is applied as given
    /// instead of being picked by strikes. The old current level becomes the previous one in both
    /// cases.
    /// </summary>
    public void Randomize(Game i_Game = null, int i_CurrentStrikes = 1, Level i_Level = null)
    {
        if (i_Game != null)
        {
            Game = i_Game;
        }

        m_PrevLevel = m_CurrentLevel;
        m_CurrentLevel = i_Level == null ? getLevelByStrikes(i_CurrentStrikes) : i_Level;

        if (IsDebugEnabled)
        {
            Debug.LogError($"Randomizing...Group {m_CurrentLevel.transform.parent.name} Level: {m_CurrentLevel.name} StrikesLevel: {i_CurrentStrikes}");
        }

        // Without a pin pool nothing is placed, though the current and previous levels have
        // already moved on.
        if (Game.PinPool != null)
        {
            setLevelObjects(m_CurrentLevel);
        }
        
    }

    private Level getLevelByStrikes(int i_Strikes)
    {
        List<Level> level = null;
        foreach (var levelConfig in LevelsConfig)
        {
            if (levelConfig.IsBetween(i_Strikes))
            {
                level = levelConfig.Levels;
                break;
            }
        }

        // No config covers the strike count, so a random config is picked. Random.Range with ints
        // excludes the upper bound, so the index runs from 1 to Length - 1 and the first config is
        // never chosen here.
        if (level == null)
        {
            int levelRandomNumber = UnityEngine.Random.Range(1, LevelsConfig.Length);
            level = LevelsConfig[levelRandomNumber].Levels;
        }

        // Wraps the shared counter into the chosen list. For example, a counter of 7 with 3 levels
        // gives index 1, and the counter then becomes 8.
        int levelPosition = m_RandomLevelPosition % level.Count;
        m_RandomLevelPosition++;
        return level[levelPosition];
    }

    private void setLevelObjects(Level i_Level)
    {
        setLevelPins(i_Level);
        setLevelDiamonds(i_Level);
        setLevelObstacles(i_Level);
    }

    private void setLevelPins(Level i_Level)
    {
        int pinIndex = 0;

        // Hides and resets every pooled pin, then uses the pins in order for the level's pin
        // templates. The pool therefore needs at least as many pins as the level has templates.
        // PinsNumberToHit is set to the template count.
        Game.PinPool.HideAll();
        Game.PinsNumberToHit = i_Level.PinsTransformPositions.Length;

        foreach (Pin pin in Game.PinPool.Pins)
        {
            pin.ResetPin();
        }

        foreach (var levelPin in i_Level.PinsTransformPositions)
        {
            Pin pin = Game.PinPool.Pins[pinIndex];
            // Takes x and z from the template but keeps the pooled pin's own height. Rotation is
            // copied in world space.
            pin.transform.localPosition = new Vector3(levelPin.transform.localPosition.x, pin.transform.localPosition.y, levelPin.transform.localPosition.z);
            pin.transform.rotation = levelPin.transform.rotation;


            // A move target takes precedence over a rotate pivot. Both store DestVector as the
            // template's local position plus the helper's local position, so the helper's offset
            // is read relative to the pin.
            if (levelPin.MoveDest != null)
            {
                pin.Move = true;
                pin.DestVector = levelPin.transform.localPosition + levelPin.MoveDest.transform.localPosition;
            }
            else if (levelPin.RotatePivot != null)
            {
                pin.Rotate = true;
                pin.DestVector = levelPin.transform.localPosition + levelPin.RotatePivot.transform.localPosition;
                pin.RotateAxis = levelPin.RotateAxis;
            }

            pin.gameObject.SetActive(true);

            pinIndex++;
        }
    }

    private void setLevelDiamonds(Level i_Level)
    {
        foreach (var diamond in Game.Diamonds1)
        {
            diamond.gameObject.SetActive(false);
        }

        foreach (var diamond in Game.Diamonds2)
        {
            diamond.gameObject.SetActive(false);
        }



        // Diamonds are taken from the start of each Game array, one per template, so each array
        // needs at least as many entries as the level has templates.
        for (int i = 0; i < i_Level.Diamond1.Length; i++)
        {
            Game.Diamonds1[i].gameObject.SetActive(true);
            Game.Diamonds1[i].SetPosition(i_Level.Diamond1[i]);
        }

        for (int i = 0; i < i_Level.Diamond2.Length; i++)
        {
            Game.Diamonds2[i].gameObject.SetActive(true);
            Game.Diamonds2[i].SetPosition(i_Level.Diamond2[i]);
        }
    }

    private void setLevelObstacles(Level i_Level)
    {
        // Each obstacle kind is optional in the scene. When present, it is shown only if the level
        // has a template for it, and its transform is copied from that template.
        if (Game.Obstacle != null)
        {
            if (i_Level.ObstaclePosition != null)
            {
                Game.Obstacle.SetActive(true);
                Game.Obstacle.transform.localPosition = i_Level.ObstaclePosition.localPosition;
                Game.Obstacle.transform.rotation = i_Level.ObstaclePosition.rotation;
                Game.Obstacle.transform.localScale = i_Level.ObstaclePosition.localScale;
            }
            else
            {
                Game.Obstacle.SetActive(false);
            }
        }

        if (Game.MovingObstacle != null)
            Game.MovingObstacle.SetActive(false);
        if (Game.MovingObstacle != null)
        {
            if (i_Level.MovingObstaclePosition != null)
            {
                Game.MovingObstacle.SetActive(true);
                // Only position and rotation are copied for the moving obstacle; its scale stays
                // as set in the scene.
                Game.MovingObstacle.transform.localPosition = i_Level.MovingObstaclePosition.localPosition;
                Game.MovingObstacle.transform.rotation = i_Level.MovingObstaclePosition.rotation;
            }
            else
            {
                Game.MovingObstacle.SetActive(false);
            }
        }

        if (Game.HalfCircle != null)
            Game.HalfCircle.SetActive(false);
        if (Game.HalfCircle != null)
        {
            if (i_Level.HalfCirclePosition != null)
            {
                Game.HalfCircle.transform.localPosition = i_Level.HalfCirclePosition.localPosition;
                Game.HalfCircle.transform.rotation = i_Level.HalfCirclePosition.rotation;
                // Width and depth come from the template, while the scene object's own height
                // scale is kept.
                Game.HalfCircle.transform.localScale = Vector3.right * i_Level.HalfCirclePosition.localScale.x
                                                     + Vector3.forward * i_Level.HalfCirclePosition.localScale.z
                                                     + Vector3.up * Game.HalfCircle.transform.localScale.y;
                Game.HalfCircle.SetActive(true);
            }
            else
            {
                Game.HalfCircle.SetActive(false);
            }
        }


        if (Game.RotatingWall != null)
            Game.RotatingWall.SetActive(false);
        if (Game.RotatingWall != null)
        {
            if (i_Level.RotatingWallPosition != null)
            {
                Game.RotatingWall.transform.localPosition = i_Level.RotatingWallPosition.localPosition;
                Game.RotatingWall.transform.rotation = i_Level.RotatingWallPosition.rotation;
                Game.RotatingWall.transform.localScale = i_Level.RotatingWallPosition.localScale;
                Game.RotatingWall.SetActive(true);
            }
            else
            {
                Game.RotatingWall.SetActive(false);
            }
        }
    }
}
