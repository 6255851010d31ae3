/*
 * Keeps one scene-persistent game state object. It stores level states, scores, free-key flags,
 * the key count and world unlocks as string records in a Dataset, and keeps the hint, music and
 * sound toggles in PlayerPrefs. Awake loads the Dataset from disk and seeds the first level's
 * score, then either registers itself as the singleton or destroys its duplicate GameObject. Every
 * setter builds a record key from a prefix plus world and level numbers and goes through SetValue.
 * Every getter parses the stored string back and falls back to a default when the record is
 * missing or unparsable.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameStateManager :  MonoBehaviour
{
    /// <summary>
    /// Record keys are a prefix plus numbers, for example world 1 level 2 gives "ls_1_2", "sc_1_2"
    /// and "fk_1_2"; the key count lives under "ky" alone and world 3's unlock under
    /// "unlock_world_3".
    /// </summary>
    public static string prefixlevelString = "ls_";
    public static string prefixScoreString = "sc_";
    public static string prefixFreeKeyString = "fk_";
	public static string prefixKeyString = "ky";
	public static string prefixWorldKeyString = "unlock_world_";
	
	private int _selectedLevelId = 0;
	/// <summary>
	/// Both selection setters set isDirty, so any write to the current world or level flags the
	/// state as changed.
	/// </summary>
	public int selectedLevelId { 
		get
		{
			return _selectedLevelId;
		}
		set
		{
			_selectedLevelId = value;
			isDirty = true;
		}
	}

	private int _selectedWorldId = 0;
	public int selectedWorldId {
		get
		{
			return _selectedWorldId;
		}
		set
		{
			_selectedWorldId = value;
			isDirty = true;
		}
	}
    [HideInInspector]
	public int reloadCounter = 0;
	[HideInInspector]
	public bool isDirty = true;

    [HideInInspector]
    public bool ShowHints = true;
	
	[HideInInspector]
	public bool PlayMusic = true;
	
	[HideInInspector]
	public bool PlayAudio = true;
	
	[HideInInspector]
	public float hintTimer = 0f;
	
	[HideInInspector]
	public string HintText = string.Empty;
	
	/// <summary>
	/// LevelSelectManager compares this with Time.realtimeSinceStartup and ignores an escape press
	/// within 2 seconds of the last one; keeping it here lets the throttle outlive scene loads.
	/// </summary>
	[HideInInspector]
	public float EscapeTimer = 0f;//when the player hits escape, this value is updated.
	
	private Dataset _dataset; 
    private static GameStateManager instance;
	
	public static GameStateManager GetInstance()
	{
		return instance;
	}
    
    // Used for initialization.
    private void Awake()
    {
		// The Dataset constructor reads the save file, so every record is in memory before the
		// score check below.
		if(_dataset == null)
		{
            _dataset = new Dataset();
		}

		int score = GetScore(1, 1);
        if(score == -1)
        {
            // Its the first scene. Unlock it.
            SetScore(1,1,0);
        }

		// Caching.
		if(instance == null)
		{
			// Only the first instance resets the selection, becomes the singleton and survives
			// scene loads; a later copy destroys its own GameObject.
			selectedLevelId = 0;
			selectedWorldId = 0;
			instance = this;
		DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
		
		// A missing preference defaults to 1, so hints, sound and music start switched on.
		int hints = PlayerPrefs.GetInt("ShowHints", 1);
        if(hints == 1)
        {
            ShowHints = true;
        }
        else
        {
            ShowHints = false;
        }
		
		int tunes = PlayerPrefs.GetInt("HearTunes", 1);
        if(tunes == 1)
        {
            PlayAudio = true;
        }
        else
        {
            PlayAudio = false;
        }
		
		int music = PlayerPrefs.GetInt("HearMusic", 1);
        if(music == 1)
        {
            PlayMusic = true;
        }
        else
        {
            PlayMusic = false;
        }
    }

    // Use this for initialization
    private void Start()
    {
    }
	
	/// <summary>
	/// Each toggle writes 1 or 0 to PlayerPrefs, which Awake reads back on the next run, and
	/// mirrors the value in the public field.
	/// </summary>
	public void UpdateHintsState(bool state)
	{
		if(state)
		{
			PlayerPrefs.SetInt("ShowHints", 1);
			ShowHints = true;
		}
		else
		{
			PlayerPrefs.SetInt("ShowHints", 0);
			ShowHints = false;
		}
    }

	public void UpdateTunesState(bool state)
    {
        if(state)
        {
            PlayerPrefs.SetInt("HearTunes", 1);
            PlayAudio = true;
        }
		else
		{
            PlayerPrefs.SetInt("HearTunes", 0);
            PlayAudio = false;
        }
    }

    public void UpdateMusicState(bool state)
    {
        if(state)
        {
            PlayerPrefs.SetInt("HearMusic", 1);
            PlayMusic = true;
        }
        else
        {
            PlayerPrefs.SetInt("HearMusic", 0);
            PlayMusic = false;
        }
    }

    private Dataset GetDataset()
    {
      	return _dataset;
    }
    
    /// <summary>
    /// Dataset.Put rewrites the whole save file with every record, so each call costs a full file
    /// write.
    /// </summary>
    public void SetValue(string key, string value)
    {
        Dataset ds = GetDataset();
        if(ds != null)
        {
            ds.Put(key, value);
        }
    }
    
    /// <summary>
    /// A missing record gives null from Dataset.Get; "empty" comes back only when no Dataset
    /// exists, and both fail the int and bool parses below.
    /// </summary>
    public string GetValue(string key)
    {
        Dataset ds = GetDataset();
        if (ds != null)
        {
            return ds.Get(key);
        }
        return "empty";
    }
	
	/// <summary>
	/// True only when a Dataset exists and holds a non-null value for the key.
	/// </summary>
	public bool HasKey(string key)
	{
		Dataset ds = GetDataset();
		if(ds != null && ds.get(key) != null)
		{
			return true;
		}
		return false;
	}

    private static string levelString(int world, int level)
    {
        return prefixlevelString + world.ToString() + "_" + level.ToString();
    }
    
    public void  SetLevelState(int world, int level, int state)
    {
        SetValue(levelString(world,level), state.ToString());
    }
    
    /// <summary>
    /// Returns -1 when no state is stored or the value is not an integer.
    /// </summary>
    public int GetlevelState(int world, int level)
    {   
        string rl = GetValue(levelString(world, level));
        int i = -1;
        if(int.TryParse(rl, out i))
        {
            return i;
        }
        return -1; //Indicates Level not unlocked.
    }

    private static string ScoreString(int world, int level)
    {
        return prefixScoreString + world.ToString() + "_" + level.ToString();
    }
    
    public void SetScore(int world, int level, int score)
    {
        SetValue(ScoreString(world, level) , score.ToString());
    }

	public void SetScoreIfImproved(int score)
	{
		SetScoreIfImproved(selectedWorldId, selectedLevelId, score);
	}

	/// <summary>
	/// Writes only on a strictly higher score, so an equal score leaves the save file untouched; a
	/// missing record counts as 0.
	/// </summary>
	public void SetScoreIfImproved(int world, int level, int score)
	{
		int currentBest = GetScore(world, level);
		if(currentBest < score)
		{
			SetScore(world, level, score);
		}
	}

    /// <summary>
    /// Returns 0 when no score is stored or the value does not parse.
    /// </summary>
    public int GetScore(int world, int level)
    {   
        string rl = GetValue(ScoreString(world, level));
        int i = 0;
        if(int.TryParse(rl, out i))
        {
            return i;
        }
        return 0; //no score exists.
    }

	/// <summary>
	/// Sums every record whose key starts with "sc_", skipping values that do not parse; "sc_1_1"=3
	/// and "sc_1_2"=2 give 5.
	/// </summary>
	public int GetTotalScore()
	{
		int total = 0;
		Dataset dataset = GetDataset();
	
		if(dataset != null)
		{
			foreach(KeyValuePair<string,string> pair in dataset.Records)
			{
				if(pair.Key.StartsWith(prefixScoreString) == true)
				{
					int amount = 0;
					if(int.TryParse(pair.Value, out amount))
					{
						total += amount;
					}
				}
			}
		}
		return total;
	}

    private static string FreeKeyString(int world, int level)
    {
        return prefixFreeKeyString + world.ToString() + "_" + level.ToString();
    }

    public void SetFreeKey(bool value = true)
    {
        SetFreeKey(selectedWorldId, selectedLevelId, value);
    }

    /// <summary>
    /// Stores the flag as "True" or "False" and adds one key whatever value is passed, so each call
    /// raises the key count.
    /// </summary>
    public void SetFreeKey(int world, int level, bool value = true)
    {
        SetValue(FreeKeyString(world , level) , value.ToString());
        IncrementKeys(1);
    }

    public bool GotFreeKeyAlready()
    {
        return GotFreeKeyAlready(selectedWorldId, selectedLevelId);
    }

    /// <summary>
    /// bool.TryParse accepts the "True"/"False" text that SetFreeKey stores; anything else reads as
    /// false.
    /// </summary>
    public bool GotFreeKeyAlready(int world, int level)
    {
        string pickup = GetValue(FreeKeyString(world,level));
        bool i = false;
        if(bool.TryParse(pickup, out i))
        {
            return i;
        }
        return false; 
    }
    
    private static string KeyString()
    {
        return prefixKeyString;
    }

    public void SetKeys(int amount)
    {
        SetValue(KeyString(), amount.ToString());
    }

    /// <summary>
    /// Read, add, write back with no bounds, so DecrementKeys can store a negative count.
    /// </summary>
    public void IncrementKeys(int amount)
    {
        int keys = Getkeys();
        keys += amount;
        SetKeys(keys);
    }

    public void DecrementKeys(int amount)
    {
        int keys = Getkeys();
        keys -= amount;
        SetKeys(keys);
    }
    
    /// <summary>
    /// Returns 0 when the "ky" record is absent or unparsable.
    /// </summary>
    public int Getkeys()
    {
        string keys = GetValue(KeyString());
        int i = -1;
        if(int.TryParse(keys, out i))
        {
            return i;
        }
        return 0; //no keys exist.
    }
	
	private string WorldKeyString(int world)
	{
		return prefixWorldKeyString + world.ToString();
	}
	
	/// <summary>
	/// A world counts as unlocked only when an "unlock_world_N" record exists with a non-null
	/// value.
	/// </summary>
	public bool HasWorldKey(int world)
	{
		return HasKey(WorldKeyString(world));
	}
	
}
