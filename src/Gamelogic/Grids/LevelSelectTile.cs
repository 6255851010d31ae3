/*
 * Represents one level button on the level-select grid. It stores its world and level ids, derives
 * the tile's lock state from saved progress, and redraws the lock sprite, number label, stars and
 * tint to match. SetTileState does the main work: levels up to 40 follow the previous level, while
 * ids above 40 use fixed prerequisite levels from UnlockSpecialLevels. The result is written back
 * to GameStateManager, so later tiles and UpdateNextTile can read it. The child objects
 * TileRenderer, UISpriteRenderer and LockSprite are looked up by name on each property access, and
 * a click opens the level menu only for unlocked tiles.
 */
namespace Gamelogic.Grids
{
	using UnityEngine;
	using UnityEngine.UI;

	public class LevelSelectTile : TileCell, IGLScriptableObject {

        /// <summary>
        /// Tint for the TileRenderer child. It is applied through __UpdatePresentation whenever
        /// Color is set.
        /// </summary>
        private Color color;
        /// <summary>
        /// Colour last written to the UISpriteRenderer child through BackgroundColor. SetAlpha
        /// changes that child's colour directly without updating this field.
        /// </summary>
        private Color backgroundColor; 
        /// <summary>
        /// Cached on first use by SetLabelState or SetLevel, taken from the first UILabel among the
        /// children.
        /// </summary>
        private UILabel label;
        private int levelId;
        private int worldId;

        public GameObject starPositioner;

        public Sprite lockSprite;

        /// <summary>
        /// The values match the integers GameStateManager stores for each level, so the code casts
        /// between the two in both directions.
        /// </summary>
        public enum State
        {
            locked = -1,
            unlockable = 0,
            unlocked = 1,
        }

        public int LevelID()
        {
            return levelId;
        }

        public override Color Color
        {
            get { return color; }
            set 
            { 
                color = value;
                __UpdatePresentation(true);
            }
        }

        /// <summary>
        /// The genuine check comes first, so a build that reports itself as not genuine ignores
        /// clicks without even playing the sound. Only the unlocked state opens the level menu;
        /// unlockable and locked tiles just click.
        /// </summary>
        public void OnClick()
        {
            if (Application.genuineCheckAvailable && !Application.genuine)
            {
                return;
            }
            if (AudioManager.GetInstance() != null)
                AudioManager.GetInstance().PlayClick();
                
            var gameStateManager = GameStateManager.GetInstance();
            if (gameStateManager != null)
            {
                var levelState = (State)gameStateManager.GetlevelState(worldId, levelId);     
                if(levelState == State.unlocked)
                {
                    var levelSelectedManager = LevelSelectedMenuManager.GetInstance(); 
                    if(levelSelectedManager != null)
                        levelSelectedManager.ShowMenu(worldId, levelId);
                }
            }
        }

        /// <summary>
        /// Refreshes the tile for levelId + 1 in the same world. For example, after level 5
        /// changes, tile 6 recomputes its state from the stored state of level 5. Nothing happens
        /// if the renderer, the world or that tile is missing.
        /// </summary>
        public void UpdateNextTile()
        {
            var generator = Grid.LevelSelectGridRenderer.GetInstance();
            if(generator != null)
            {
                var world = generator.GetWorldInstance(worldId);
                if (world != null)
                {
                    var nextTile = world.GetLevel(levelId+1);
                    if(nextTile != null)
                    { 
                        // SetTileState writes the recomputed state back to GameStateManager, and
                        // the check below reads that stored value.
                        nextTile.SetTileState();
                        // ResetButton restores the full-opacity hover and press colours that the
                        // locked state dimmed to a third. A tile that stays locked keeps them.
                        if((State)GameStateManager.GetInstance().GetlevelState(worldId, levelId+1) != State.locked)
                        {
                            nextTile.ResetButton();
                            nextTile.SetAlpha(1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Bonus (41) and surprise (42) levels of worlds 1 to 6 unlock once one fixed normal level
        /// of the same world is stored as unlocked. For example, world 2 level 41 needs level 6.
        /// Any other world or id, or an unmet prerequisite, yields locked, so this method never
        /// returns unlockable.
        /// </summary>
        public State UnlockSpecialLevels()
        {
            var gameStateManager = GameStateManager.GetInstance();
            if(worldId == 1)
            {
                //unlock bonus 1
                if(levelId == 41 )
                {
                    if(gameStateManager.GetlevelState(1,3) == (int)State.unlocked)
                        return State.unlocked;
                } 

                //unlock surprise 1    
                if(levelId == 42 )
                {
                    if(gameStateManager.GetlevelState(1,16) == (int)State.unlocked)
                        return State.unlocked;
                } 
            }
            else if(worldId == 2)
            {
                //unlock bonus 1
                if(levelId == 41 )
                {
                    if(gameStateManager.GetlevelState(2,6) == (int)State.unlocked){
                        return State.unlocked;
                    } 
                }

                //unlock surprise 1    
                if(levelId == 42 )
                {
                    if(gameStateManager.GetlevelState(2,11) == (int)State.unlocked) 
                        return State.unlocked;
                } 
            }
            else if(worldId == 3)
            {
                //unlock bonus 1
                if(levelId == 41 )
                {
                    if(gameStateManager.GetlevelState(3,6) == (int)State.unlocked){
                        return State.unlocked;
                    } 
                }

                //unlock surprise 1    
                if(levelId == 42 )
                {
                    if(gameStateManager.GetlevelState(3,16) == (int)State.unlocked) 
                        return State.unlocked;
                } 
            }
            else if(worldId == 4)
            {
                if(levelId == 41 )
                {
                    if(gameStateManager.GetlevelState(4,7) == (int)State.unlocked){
                        return State.unlocked;
                    }
                }

                if(levelId == 42 )
                {
                    if(gameStateManager.GetlevelState(4,15) == (int)State.unlocked) 
                        return State.unlocked;
                } 
            }
            else if(worldId == 5)
            {
                if(levelId == 41 )
                {
                    if(gameStateManager.GetlevelState(5,9) == (int)State.unlocked){
                        return State.unlocked;
                    }
                }

                if(levelId == 42 )
                {
                    if(gameStateManager.GetlevelState(5,14) == (int)State.unlocked) 
                        return State.unlocked;
                } 
            }
            else if(worldId == 6)
            {
                if(levelId == 41 )
                {
                    if(gameStateManager.GetlevelState(6,4) == (int)State.unlocked){
                        return State.unlocked;
                    }
                }

                if(levelId == 42 )
                {
                    if(gameStateManager.GetlevelState(6,19) == (int)State.unlocked) 
                    { 
                        return State.unlocked;
                    }
                } 
            }
            return State.locked;
        }

        /// <summary>
        /// Worked example for level 5: if level 4 is stored unlocked and level 5 is not, level 5
        /// becomes unlockable. A score above 0 on level 4 or level 5 makes it unlocked instead.
        /// Level 1 is always unlocked, and level 2 treats level 1 as unlocked whatever is stored.
        /// </summary>
        public void SetTileState()
        {
            var gameStateManager = GameStateManager.GetInstance();

            var score = gameStateManager.GetScore(worldId, levelId);
            State levelState = State.locked;

            //normal levels are 1-40, anything else is bonus or surprise
            if(levelId <= 40)
            {
                var beforelevelState = (State)gameStateManager.GetlevelState(worldId, levelId-1);
                var beforelevelScore = gameStateManager.GetScore(worldId, levelId-1);
                if((levelId - 1) == 1)
                {
                    beforelevelState = State.unlocked;
                }

                levelState = (State)gameStateManager.GetlevelState(worldId, levelId);
                if(beforelevelState == State.unlocked && levelState != State.unlocked)
                    levelState = State.unlockable;

                // A score on the previous level unlocks this one outright, so clearing a level
                // opens the next one even if its stored state was still locked or unlockable.
                if(levelId == 1 || score > 0 || beforelevelScore > 0 || levelState == State.unlocked)
                    levelState = State.unlocked;

            }
            else
            {
                levelState = UnlockSpecialLevels();
            }

            // The state is saved before drawing so that the next tile's SetTileState, which reads
            // this level's state, sees the new value. WorldInstance.UpdateTiles relies on this by
            // updating in ascending level order.
            gameStateManager.SetLevelState(worldId, levelId, (int)levelState);
            if(levelState == State.locked)
            {
                levelState = State.locked;
                SetStarsState(false);
                SetLabelState(false);
                // Locked tiles hide the label and stars and draw the background at 0.33 alpha. The
                // lock sprite is left as it was.
                BackgroundColor = new Color(1f,1f,1f,0.33f);

                UIButton button = GetComponentInChildren<UIButton>();
                if(button)
                {
                    button.hover = new Color(0.5f, 0.5f, 0.5f, 0.33f);
                    button.pressed = new Color(0.33f, 0.33f, 0.33f, 0.33f);
                }
            }
            else if(levelState == State.unlockable)
            {
                levelState = State.unlockable;
                SetUnlockable();
            }
            else
            {
                levelState = State.unlocked;
                // An unlocked tile drops the lock and shows its label and its score as stars,
                // whatever it was drawn as before.
                UnlockTile();
                SetStarSpritesBasedOnScore(score);
            }
        }

        /// <summary>
        /// Shows the lockSprite image with the label and stars hidden. Opacity and button colours
        /// are left unchanged.
        /// </summary>
        public void SetUnlockable()
        {
            SetLabelState(false);
            SetStarsState(false);
            if(LockSprite != null)
                LockSprite.sprite2D = lockSprite;
        }

        /// <summary>
        /// Changes only the alpha of the UISpriteRenderer child and keeps its RGB. For example,
        /// passing 1 undoes the 0.33 set for locked tiles.
        /// </summary>
        public void SetAlpha(float alpha)
        {
            Color uiColor = UISpriteRenderer.color;
            uiColor.a = alpha;
            UISpriteRenderer.color = uiColor;
        }

        public void ResetButton()
        {
            var button = GetComponentInChildren<UIButton>();
            if(button)
            {
                button.hover = new Color(1, 1, 1, 1);
                // Color32 takes bytes, which Unity converts to a Color by dividing each channel by
                // 255.
                button.pressed = new Color32(200, 219, 249, 255);
                button.defaultColor = new Color(1, 1, 1, 1);
            }
        }

        /// <summary>
        /// Clearing sprite2D removes the lock image while leaving its object active.
        /// </summary>
        public void UnlockTile()
        {
            if(LockSprite != null)
                LockSprite.sprite2D = null;
            SetLabelState(true);
            SetStarsState(true);
            SetAlpha(1);
        }

        /// <summary>
        /// The stars live under starPositioner, so toggling that one object shows or hides all of
        /// them. The default false hides them.
        /// </summary>
        public void SetStarsState(bool active = false)
        {
            starPositioner.SetActive(active);
        }

        /// <summary>
        /// Does nothing when starPositioner has no LevelStarManager.
        /// </summary>
        public void SetStarSpritesBasedOnScore(int score)
        {
            LevelStarManager starManager = starPositioner.GetComponent<LevelStarManager>();
            if(starManager)
                starManager.SetStars(score);
        }

        /// <summary>
        /// The lazy lookup lets this run before SetLevel has cached the label.
        /// </summary>
        public void SetLabelState(bool active = false)
        {
            if(label == null)
                label = GetComponentInChildren<UILabel>();

            label.gameObject.SetActive(active);
        }

        /// <summary>
        /// Ids above 40 show "?" so bonus and surprise levels keep their number hidden. For
        /// example, 42 shows "?" and 7 shows "7".
        /// </summary>
        public void SetLevel(int level)
        {
            levelId = level;
            if(label == null)
                label = GetComponentInChildren<UILabel>();

            if(level > 40)
            {
                label.text = "?";
            }
            else
            {
                label.text = level.ToString();
            }
        }
        public void SetWorld(int world)
        {
            worldId = world;
        }

        /// <summary>
        /// Setting this recolours the UISpriteRenderer child immediately. The getter returns only
        /// the last value set here.
        /// </summary>
        public Color BackgroundColor
        {
            get { return backgroundColor; }
            set 
            { 
                backgroundColor = value;
                UISpriteRenderer.color = backgroundColor;
            }
        }

        /// <summary>
        /// Looked up by child name on every access, so renaming the TileRenderer child affects
        /// Dimensions and every presentation call.
        /// </summary>
        public SpriteRenderer TileRenderer
        {
            get
            {
                var spriteRenderer = transform.Find("TileRenderer").GetComponent<SpriteRenderer>();

                if (spriteRenderer == null)
                {
                    Debug.LogError("The cell needs a child with a SpriteRenderer component attached");
                }

                return spriteRenderer;
            } 
        }

        /// <summary>
        /// Unlike the other lookups, this one logs an error and returns null when the child is
        /// missing. That is why its callers check for null.
        /// </summary>
        public UI2DSprite LockSprite
        {
            get
            {
                var lockSprite = transform.Find("LockSprite");

                if(lockSprite != null)
                    return lockSprite.GetComponent<UI2DSprite>();

                Debug.LogError("The cell needs a child with a SpriteRenderer component attached");
                return null;
            } 
        }

        public UI2DSprite UISpriteRenderer
        {
            get
            {
                var spriteRenderer = transform.Find("UISpriteRenderer").GetComponent<UI2DSprite>();
                if (spriteRenderer == null)
                {
                    Debug.LogError("The cell needs a child with a SpriteRenderer component attached");
                }

                return spriteRenderer;
            } 
        }

        /// <summary>
        /// The size comes from the sprite's bounds, so it is in units rather than pixels and
        /// follows the sprite's pixels-per-unit setting.
        /// </summary>
        override public Vector2 Dimensions
        {
            get { return TileRenderer.sprite.bounds.size; }
        }

        /// <summary>
        /// Only the tint is applied; the forceUpdate flag is not consulted.
        /// </summary>
        override public void __UpdatePresentation(bool forceUpdate)
        {
            TileRenderer.color = color;    
        }

        /// <summary>
        /// Sets the absolute local Z rotation of the renderer child, whereas AddAngle rotates it
        /// further by the given amount.
        /// </summary>
        override public void SetAngle(float angle)
        {
            TileRenderer.transform.SetLocalRotationZ(angle);
        }

        override public void AddAngle(float angle)
        {
            TileRenderer.transform.RotateAroundZ(angle);
        }
	}
}
