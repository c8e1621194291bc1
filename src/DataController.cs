/*
 * Keeps the player's persistent progress in one scene singleton reached through Instance:
 * highscore, stamps, lives, coupon pieces, the daily-reward date, a life timestamp string and an
 * auxiliary time value. Awake sets defaults, then either writes them on first launch or loads
 * saved values, refreshes the coupon and stamp displays, and decides whether a daily reward is
 * due. Methods that change a value save at once, and those that change stamps also push the count
 * to both StampsController views and to GameController's achievement checks. Save and Load store
 * each value in PlayerPrefs, with both name and value passed through AES and Base64, so Load must
 * use the exact names Save used.
 */
using System.Security.Cryptography;
using System.Text;
using System;
using UnityEngine;

public class DataController : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake; a later copy destroys this component in its own Awake.
	/// </summary>
	static DataController instance;
	public static DataController Instance
	{
		get { return instance; }
	}

	int stamps;
	public int Stamps
	{
		get { return stamps; }
	}

	int highscore;
	public int Highscore
	{
		get { return highscore; }
	}

	int lives;
	public int Lives
	{
		get { return lives; }
		// Every assignment writes all values to PlayerPrefs.
		set { lives = value; Save(); }
	}

	int cupounPieces;
	public int CupounPieces
	{
		get { return cupounPieces; }
	}

	string lastDateTime;
	public string LastDateTime
	{
		get { return lastDateTime; }
	}

	float lastAuxTime;

	public float LastAuxTime
	{
		get { return lastAuxTime; }
	}

	public StampsController stampsController;
	[SerializeField]
	private StampsController mainMenuStamps;
    public bool FirstTimePlayer;

    public CupomController cupomController;
    public FacebookController facebookController;

	/// <summary>
	/// Date of the last claimed daily reward. It is the default DateTime on first launch, so the
	/// first check finds a reward due.
	/// </summary>
	DateTime lastDailyReward;
	public bool IsDailyAvailable;

    public void EndGameScoreData(int score)
    {
        // Only a new best score is saved and posted through facebookController.
        if (score > highscore)
        {
            highscore = score;
            Save();
            facebookController.PostScore(highscore);
        }
    }

    void Awake()
	{
		if (Instance == null)
			instance = this;
		else
			Destroy(this);

		//If its first time
		highscore = 0;
		// Defaults for a new player are 50 stamps, 5 lives, no coupon pieces and the current time
		// as the life timestamp; Load overwrites them for a returning player.
		stamps = 50;
		cupounPieces = 0;
		lives = 5;
		lastDateTime = Convert.ToString(DateTime.Now);
		lastAuxTime = 0;

		// The FirstTime key is stored unencrypted, and only its presence matters.
		if (PlayerPrefs.HasKey("FirstTime"))
			FirstTimePlayer = false;
		else
		{
			PlayerPrefs.SetString("FirstTime", "false");
			FirstTimePlayer = true;
		}
        Debug.Log(FirstTimePlayer);
        if (FirstTimePlayer)
        {
            Save();
        }
        else
        {
            Load();
        }

        // Displays and the daily flag are refreshed after Save or Load, so they reflect stored
        // values.
        cupomController.UpdateCupons(false);
        IsDailyAvailable = false;
        Debug.Log("Highscore =" + highscore);
        CheckDailyAvailabilty();
        SetStamps();

    }

    void CheckDailyAvailabilty()
    {
        // DateTime.Today is midnight of the current date, so any calendar day after the stored
        // claim date makes the reward available.
        if (DateTime.Today.CompareTo(lastDailyReward) > 0)
        {
            IsDailyAvailable = true;
            Debug.Log("DailyAvailable");
        }
    }

    public void UsedDaily()
    {
        // Stores only the date part, so the reward reopens on the next calendar day.
        lastDailyReward = DateTime.Today;
        Save();
    }

    public bool CanUsePowerUp()
	{
		// Four stamps is the power-up price that UseStamp deducts.
		if (stamps < 4)
			return false;
		else
			return true;
	}

	public void LifeStamps()
	{
		// Deducts only when enough stamps are held; with fewer, the count stays the same, but
		// displays still refresh and Save still runs.
		if (stamps >= 10)
		{
			stamps -= 10;
		}
        SetStamps();
        Save();
	}

	public void UseStamp()
	{
		if (stamps >= 4)
		{
			stamps -= 4;
		}
        SetStamps();
        Save();
	}

	public void RewardStamps(int amount)
	{
		// Caps the total at 999. With 995 stamps and amount 9, 995 is not below 990, so stamps
		// becomes 999. The achievement counter still receives the full amount.
		if (stamps < 999 - amount)
			stamps += amount;
		else
			stamps = 999;
        AchievementsController.Instance.AddStamps(amount);
		SetStamps();
        Save();
    }

    /// <summary>
    /// Needs an object named GameController in the scene for the stamp achievement checks.
    /// </summary>
    void SetStamps()
    {
        stampsController.SetStamps(stamps);
        mainMenuStamps.SetStamps(stamps);
        GameObject.Find("GameController").GetComponent<GameController>().CheckStampsAchievements();
    }

    public void NewCupoun()
	{
		cupounPieces++;

		// Pieces cap at five, the count DailyRewardController checks before awarding a full
		// coupon.
		if (cupounPieces > 5)
		{
			cupounPieces = 5;
		}
        cupomController.UpdateCupons(false);
        GameObject.Find("GameController").GetComponent<GameController>().CheckCouponPieceAchievement();
		Save();
	}

	public void AwardCoupon()
	{
		cupounPieces = 0;
        cupomController.UpdateCupons(true);
        Save();
        // A full coupon clears the pieces and adds 100 stamps, capped at 999 after the achievement
        // counter receives the full bonus.
        stamps += 100;
        AchievementsController.Instance.AddStamps(100f);
        if (stamps > 999)
			stamps = 999;

        SetStamps();
        GameObject.Find("GameController").GetComponent<GameController>().CheckCompletedCouponAchievement();
        Save();
    }

	public void UpdateLivesDateTime(DateTime? dt = null)
	{
		if (!dt.HasValue)
			dt = DateTime.Now;

		// Uses the passed time, or now when none is given, formatted by Convert.ToString in the
		// current culture.
		lastDateTime = Convert.ToString(dt);

		Save();
	}

	public void UpdateAuxLivesDateTime(float auxTime)
	{
		lastAuxTime = auxTime;
		Save();
	}

	public void Save()
	{
		// Each stored name is encrypted too. With a fixed key and ECB, the same name always yields
		// the same PlayerPrefs key, which Load relies on.
		string key = Encrypt("Highscore");
		string data = Encrypt(highscore.ToString());
		PlayerPrefs.SetString(key, data);

		key = Encrypt("Stamps");
		data = Encrypt(stamps.ToString());
		PlayerPrefs.SetString(key, data);

		key = Encrypt("LastDailyReawrd");
		data = Encrypt(lastDailyReward.ToString());
		PlayerPrefs.SetString(key, data);

		key = Encrypt("Lives");
		data = Encrypt(lives.ToString());
		PlayerPrefs.SetString(key, data);

		key = Encrypt("Cupons");
		data = Encrypt(cupounPieces.ToString());
		PlayerPrefs.SetString(key, data);

		key = Encrypt("LastDateTime");
		data = Encrypt(lastDateTime);
		PlayerPrefs.SetString(key, data);

		key = Encrypt("LastAuxTime");
		data = Encrypt(lastAuxTime.ToString());
		PlayerPrefs.SetString(key, data);

		PlayerPrefs.Save();
	}

	public void Load()
	{
		// Looks up each value by its encrypted name, decrypts it and parses it with the current
		// culture; the in-game stamp display is updated here as well.
		string key = Encrypt("Highscore");
		string data = PlayerPrefs.GetString(key);
		data = Decrypt(data);
		highscore = int.Parse(data);

		key = Encrypt("Stamps");
		data = PlayerPrefs.GetString(key);
		data = Decrypt(data);
		stamps = int.Parse(data);
		stampsController.SetStamps(stamps);

		key = Encrypt("LastDailyReawrd");
		data = PlayerPrefs.GetString(key);
		data = Decrypt(data);
		lastDailyReward = DateTime.Parse(data);

		key = Encrypt("Lives");
		data = PlayerPrefs.GetString(key);
		data = Decrypt(data);
		lives = int.Parse(data);

		key = Encrypt("Cupons");
		data = PlayerPrefs.GetString(key);
		data = Decrypt(data);
		cupounPieces = int.Parse(data);

		key = Encrypt("LastDateTime");
		data = PlayerPrefs.GetString(key);
		data = Decrypt(data);
		lastDateTime = data;

		key = Encrypt("LastAuxTime");
		data = PlayerPrefs.GetString(key);
		data = Decrypt(data);
		lastAuxTime = float.Parse(data);
	}

	/// <summary>
	/// AES with a 32-byte UTF-8 key, ECB mode and PKCS7 padding; the result is Base64 so it fits in
	/// a PlayerPrefs string.
	/// </summary>
	private static string Encrypt(string toEncrypt)
	{
		byte[] keyArray = Encoding.UTF8.GetBytes("REPLACE_WITH_32_BYTE_SECRET_KEY!"); // 256-AES key

		byte[] toEncryptArray = Encoding.UTF8.GetBytes(toEncrypt);
		RijndaelManaged rDel = new RijndaelManaged();
		rDel.Key = keyArray;
		rDel.Mode = CipherMode.ECB;
		rDel.Padding = PaddingMode.PKCS7;

		ICryptoTransform cTransform = rDel.CreateEncryptor();
		byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
		return Convert.ToBase64String(resultArray, 0, resultArray.Length);
	}

	//Method to Decrypt
	private static string Decrypt(string toDecrypt)
	{
		// Reverses Encrypt with the same key, mode and padding; the input must be Base64 text that
		// Encrypt produced.
		byte[] keyArray = Encoding.UTF8.GetBytes("REPLACE_WITH_32_BYTE_SECRET_KEY!");

		byte[] toEncryptArray = Convert.FromBase64String(toDecrypt);
		RijndaelManaged rDel = new RijndaelManaged();
		rDel.Key = keyArray;
		rDel.Mode = CipherMode.ECB;
		rDel.Padding = PaddingMode.PKCS7;

		ICryptoTransform cTransform = rDel.CreateDecryptor();
		byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
		return Encoding.UTF8.GetString(resultArray);
	}
}
