/*
 * Runs a reward roulette that opens either once per day or after a rewarded video ad finishes,
 * then pays out stamps and coupon pieces through the shared DataController singleton.
 * GetDailyReward and VideoRewardCallback set up the wheel and call FreeSpin to rearm it. RollSpin
 * then starts SpinRollingAnimation, which picks a prize by weighted random draw, spins the wheel,
 * eases it onto an angle inside that prize's slice, writes the localized result text and credits
 * stamps. AnimateCupom grows the prize icon, and when DataController holds five coupon pieces,
 * AwardCoupon converts them and plays the award panel animation. The isDaily flag, set before the
 * spin, picks which odds and angle table are used.
 */
using BraraVo;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class DailyRewardController : MonoBehaviour
{
    [SerializeField]
    private Button dailyButton;
    /// <summary>
    /// Looked up on this same GameObject in Start rather than assigned in the Inspector.
    /// </summary>
    private UnityAdsController adsController;
    [SerializeField]
    private GameObject cupom01;
    [SerializeField]
    private GameObject cupom02;
    [SerializeField]
    private GameObject cupom03;
    [SerializeField]
    private GameObject cupom04;
    [SerializeField]
    private GameObject cupom05;
    [SerializeField]
    private Image spin;
    [SerializeField]
    private GameObject DailyPanel;
    [SerializeField]
    private Image cupomImage;
    public Localizer awardText;
    public Sprite copperCupom;
    public Sprite silverCupom;
    public Sprite goldCupom;
    public Sprite stampCupom;
    public Sprite dailySpin;
    public Sprite videoSpin;
    /// <summary>
    /// True for the daily spin and false for the video spin; SpinRollingAnimation reads it to
    /// choose odds and angle ranges, and to decide whether the stamp coupon slice can be hit.
    /// </summary>
    private bool isDaily;
    public GameObject awardPanel;
    public Image awardImage;
    public Text couponAwardText;
    public AudioController audioController;
    /// <summary>
    /// Lets each setup allow a single roll; RollSpin sets it and FreeSpin clears it.
    /// </summary>
    private bool rolledSpin;

    private const int BronzeStamps = 2;
    private const int SilverStamps = 5;
    private const int GoldStamps = 10;
    private const int ZeroDegrees = 25;

    private const int stampsBonus = 100;
    /// <summary>
    /// Stamps paid for a gold, silver or bronze result.
    /// </summary>
    private const int goldBonus = 29;
    private const int silverBonus = 17;
    private const int bronzeBonus = 9;

    /// <summary>
    /// Degrees per second the wheel turns during the free-spin phases, scaled by Time.deltaTime
    /// each frame.
    /// </summary>
    public float speed;

    /// <summary>
    /// The button is hidden first and shown only when DataController reports a daily reward due;
    /// DataController sets that flag in its Awake, which runs before Start.
    /// </summary>
    void Start()
    {
        dailyButton.gameObject.SetActive(false);
        adsController = GetComponent<UnityAdsController>();
        if (DataController.Instance.IsDailyAvailable)
        {
            dailyButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Resets the prize icon to its small starting size, because AnimateCupom grows it to 160 by
    /// 160. It then records the claim through UsedDaily, rearms the wheel and hides the button.
    /// </summary>
    public void GetDailyReward()
    {
        cupomImage.GetComponent<RectTransform>().sizeDelta = new Vector2(52, 52);
        spin.sprite = dailySpin;
        cupomImage.gameObject.SetActive(false);
        isDaily = true;
        DailyPanel.SetActive(true);
        DataController.Instance.UsedDaily();
        FreeSpin();
        dailyButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// The wheel opens only after the ad reports completion through VideoRewardCallback; when no
    /// rewarded ad is ready, nothing further happens.
    /// </summary>
    public void GetVideoReward()
    {
        cupomImage.GetComponent<RectTransform>().sizeDelta = new Vector2(52, 52);
        spin.sprite = videoSpin;
        if (adsController.HasRewardedAd())
        {
            adsController.ShowRewardedAd(VideoRewardCallback);
        }
    }

    public void VideoRewardCallback(bool finished)
    {
        // A false result gives no spin and leaves the panel closed.
        if(!finished)
        {
            return;
        }
        cupomImage.gameObject.SetActive(false);
        FreeSpin();
        DailyPanel.SetActive(true);
        isDaily = false;
    }

    /// <summary>
    /// Ignores taps after the first roll until FreeSpin runs again, and stops any running coroutine
    /// before a new spin, including a still-running icon or coupon animation.
    /// </summary>
    public void RollSpin()
    {
        if(rolledSpin)
        {
            return;
        }
        rolledSpin = true;
        StopAllCoroutines();
        StartCoroutine("SpinRollingAnimation");
    }

    /// <summary>
    /// Weights sum to 100 in each mode: daily is 75, 18, 5 and 2 for bronze, silver, gold and stamp
    /// coupon, while video is 65, 27 and 8 with no stamp slice.
    /// </summary>
    IEnumerator SpinRollingAnimation()
    {
        int gold = 5;
        int silver = 18;
        int bronze = 75;
        int stamp = 2;
        if(!isDaily)
        {
            stamp = 0;
            bronze = 65;
            silver = 27;
            gold = 8;
        }

        audioController.PlayEffect("roullette");
        spin.rectTransform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        //Negative rotation clockwise
        //Calculate random angle to roll to
        int stampsRewarded = bronzeBonus;
        // The int overload excludes its maximum, so rnd is 1 to 100. For daily, rnd 80 is not
        // below 75 but is below 93, so it gives silver; rnd 99 is at least 98, so it gives the
        // stamp coupon. Each angle is drawn from the negative range of that prize's slice.
        int rnd = Random.Range(1, 101);
        // Achievement key passed to GameController at the end; no branch sets it for the stamp
        // coupon result.
        string type = string.Empty;
        float angle = 0;
        if(!isDaily)
        {
            if (rnd < bronze)
            {
                angle = Random.Range(-232f, -1f);
                stampsRewarded = bronzeBonus;
                cupomImage.sprite = copperCupom;
                type = "bronze";
            }
            else if (rnd >= bronze && rnd < bronze + silver)
            {
                angle = Random.Range(-330f, -234f);
                stampsRewarded = silverBonus;
                cupomImage.sprite = silverCupom;
                type = "prata";
            }
            else if (rnd >= bronze + silver)
            {
                angle = Random.Range(-359f, -332f);
                stampsRewarded = goldBonus;
                cupomImage.sprite = goldCupom;
                type = "ouro";
            }
        }
        else
        {
            //Clockwise Roulette Section
            if (rnd < bronze)
            {
                angle = Random.Range(-268f, -1f);
                stampsRewarded = bronzeBonus;
                cupomImage.sprite = copperCupom;
                type = "bronze";
            }
            else if (rnd >= bronze && rnd < bronze + silver)
            {
                angle = Random.Range(-333f, -270f);
                stampsRewarded = silverBonus;
                cupomImage.sprite = silverCupom;
                type = "prata";
            }
            else if (rnd >= bronze + silver && rnd < bronze + silver + gold)
            {
                angle = Random.Range(-352f, -335f);
                stampsRewarded = goldBonus;
                cupomImage.sprite = goldCupom;
                type = "ouro";
            }
            else if (rnd >= bronze + silver + gold)
            {
                angle = Random.Range(-359, -353.5f);
                stampsRewarded = silverBonus;
                cupomImage.sprite = stampCupom;
            }
        }
        // First phase turns at least three full turns clockwise, 1080 degrees. The turn is counted
        // in tempAngle because eulerAngles.z wraps at 360.
        float tempAngle = 2.5f;
        while (tempAngle > -1080)
        {
            tempAngle -= speed * Time.deltaTime;
            spin.rectTransform.Rotate(0, 0, -speed * Time.deltaTime);
            yield return new WaitForSeconds(0.00001f);
        }
        tempAngle = 0;
        Debug.Log("Angle = " + (angle - spin.rectTransform.eulerAngles.z));
        float timePassed = 0;
        // eulerAngles.z lies in 0 to 360 while angle is negative, so this keeps turning while z
        // exceeds angle + 400. For angle -300, the wheel turns on while z is above 100.
        while (angle - spin.rectTransform.eulerAngles.z < -400)
        {
            spin.rectTransform.Rotate(0, 0, -speed * Time.deltaTime);
            yield return new WaitForSeconds(0.00001f);
        }

        // Eases toward the target by Slerp at 8 percent per step; timePassed ends this phase after
        // about 1.5 seconds of frame time.
        while (spin.rectTransform.eulerAngles.z < angle - 5 || spin.rectTransform.eulerAngles.z > angle + 5)
        {
            spin.rectTransform.rotation = Quaternion.Slerp(spin.rectTransform.rotation, Quaternion.Euler(new Vector3(0, 0, angle)), 0.08f);
            yield return new WaitForSeconds(0.0001f);
           timePassed += Time.deltaTime;
            if (timePassed > 1.5f)
            {
                break;
            }
        }
        Debug.Log("Ended Spin");
        // Reads the localized template for awardText's key from the Localization component on the
        // object named LocalizationController, then puts the stamp count in place of XX.
        awardText.text.text = GameObject.Find("LocalizationController").GetComponent<Localization>().LanguageDictionary[awardText.localizer];
        awardText.text.text = awardText.text.text.Replace("XX", stampsRewarded.ToString());
        // The template has two parts separated by '|'. Without the stamp coupon, only the first
        // part is kept; with it, the bar is removed so both parts show, and a coupon piece is
        // added.
        if(cupomImage.sprite != stampCupom)
        {
            string[] tmp = awardText.text.text.Split('|');
            awardText.text.text = tmp[0];
        }
        else
        {
            awardText.text.text = awardText.text.text.Replace("|", string.Empty);
            DataController.Instance.NewCupoun();
        }
        // Snaps to the exact drawn angle before stamps are paid, so the wheel rests on the chosen
        // slice.
        spin.rectTransform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
        DataController.Instance.RewardStamps(stampsRewarded);
        // AnimateCupom runs during the two-second wait, after which the panel closes and the wheel
        // resets to zero for the next opening.
        StartCoroutine("AnimateCupom");
        yield return new WaitForSeconds(2f);
        spin.rectTransform.rotation = Quaternion.Euler(Vector3.zero);
        DailyPanel.SetActive(false);
        awardText.text.text = string.Empty;
        GameObject.Find("GameController").GetComponent<GameController>().CheckRouletteAchievement(type);
    }

    /// <summary>
    /// Grows the icon from 52 by 52 toward 160 by 160, closing 8 percent of the gap each step until
    /// it is within 0.2, then waits one second.
    /// </summary>
    IEnumerator AnimateCupom()
    {
        cupomImage.gameObject.SetActive(true);
        while (true)
        {
            if (Vector2.Distance(cupomImage.GetComponent<RectTransform>().sizeDelta, new Vector2(160, 160)) < 0.2)
            {
                yield return new WaitForSeconds(1);
                break;
            }
            else
            {
                yield return new WaitForSeconds(0.002f);
                Vector2 temp = cupomImage.GetComponent<RectTransform>().sizeDelta;
                temp = Vector2.Lerp(temp, new Vector2(160, 160), 0.08f);
                cupomImage.GetComponent<RectTransform>().sizeDelta = temp;
            }
        }
        // Five is the cap NewCupoun enforces, so reaching it turns the pieces into a full coupon.
        if(DataController.Instance.CupounPieces == 5)
        {
            AwardCoupon();
            GameObject.Find("AudioController").GetComponent<AudioController>().PlayEffect("cupomwin");
        }
    }

    /// <summary>
    /// DataController clears the pieces and pays the bonus before the award animation starts.
    /// </summary>
    void AwardCoupon()
    {
        DataController.Instance.AwardCoupon();
        StartCoroutine("AwardCouponAnimation");
    }
    /// <summary>
    /// Shows the panel with upper-cased localized text, grows the image from 100 to 250 by 10
    /// percent of the gap per step, holds for two seconds in total, then hides it.
    /// </summary>
    IEnumerator AwardCouponAnimation()
    {
        yield return new WaitForSeconds(0.05f);
        awardImage.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
        couponAwardText.text = GameObject.Find("LocalizationController").GetComponent<Localization>().LanguageDictionary[couponAwardText.GetComponent<Localizer>().localizer].ToUpper();
        awardPanel.SetActive(true);
        while (true)
        {
            if (Vector2.Distance(awardImage.GetComponent<RectTransform>().sizeDelta, new Vector2(250, 250)) < 0.2)
            {
                yield return new WaitForSeconds(1);
                break;
            }
            else
            {
                yield return new WaitForSeconds(0.002f);
                Vector2 temp = awardImage.GetComponent<RectTransform>().sizeDelta;
                temp = Vector2.Lerp(temp, new Vector2(250, 250), 0.1f);
                awardImage.GetComponent<RectTransform>().sizeDelta = temp;
            }
        }
        yield return new WaitForSeconds(1);
        awardPanel.SetActive(false);
    }

    /// <summary>
    /// Rearms the wheel so RollSpin accepts one more roll.
    /// </summary>
    public void FreeSpin()
    {
        rolledSpin = false;
    }

    void OnDestroy()
    {
        // Stops any running spin, icon or award coroutine as this object is destroyed.
        StopAllCoroutines();
    }

}
