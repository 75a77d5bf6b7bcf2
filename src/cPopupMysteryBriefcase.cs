/*
 * Fills the mystery briefcase prize screen from a fixed list of prizes in this class.
 * UpdateContents pairs each entry of m_PrizeList with the info box at the same index. SwapIcon
 * gives that box a sprite for the prize family, and SetUpText gives it the amount and title from
 * cMysteryBoxManager.GetPrizeDetails. The jackpot prize gets the same details lookup, but its name
 * and amount go to two separate text fields. Nothing is cached, so calling UpdateContents again
 * rewrites every box from the manager's current details.
 */
using UnityEngine;
#pragma warning disable 0618   // Suppresses Unity API obsolete warnings


public class cPopupMysteryBriefcase : cPopupBase
{

    /// ////////////////////////////////////  PUBLIC VARIABLES   ///////////////////////////////////
    public TMPro.TextMeshProUGUI m_JackpotAmountText;
    public TMPro.TextMeshProUGUI m_JackpotTitleText;
    /// <summary>
    /// Paired by index with m_PrizeList. Any box past the end of the list keeps whatever the prefab
    /// shows, and any list entry past the last box is never displayed.
    /// </summary>
    public cMysteryBoxInfoBox[] m_PrizeBoxes;

    // Prize sprites
    public Sprite m_DiamondSprite;
    /// <summary>
    /// Each sprite stands for a whole prize family. SwapIcon uses the same sprite for every tier or
    /// size of that family.
    /// </summary>
    public Sprite m_MicrofilmSprite;
    public Sprite m_AirDropSprite;
    public Sprite m_ScoreBoostSprite;
    public Sprite m_DashBlockSprite;
    public Sprite m_RileyBlockSprite;
    public Sprite m_DashSwimsuitSprite;
    public Sprite m_GoodtugSwimsuitSprite;
    public Sprite m_DroneSprite;

    //  Let's edit this here instead of in the prefab because it'll probably be changed lots.
    private cMysteryBoxManager.eMysteryPrizes[] m_PrizeList = new[] {   cMysteryBoxManager.eMysteryPrizes.PRIZE_TIER6_GEMS_CURRENCY,
                                                                        cMysteryBoxManager.eMysteryPrizes.PRIZE_SMALL_MICROFILMS_CURRENCY,
                                                                        cMysteryBoxManager.eMysteryPrizes.PRIZE_STANDARD_DRONE,
                                                                        cMysteryBoxManager.eMysteryPrizes.PRIZE_TIER5_GEMS_CURRENCY,
                                                                        cMysteryBoxManager.eMysteryPrizes.PRIZE_5X_MULTIPLIERS,
                                                                        cMysteryBoxManager.eMysteryPrizes.PRIZE_AIRDROPS,
                                                                        cMysteryBoxManager.eMysteryPrizes.PRIZE_TIER4_GEMS_CURRENCY,
                                                                        cMysteryBoxManager.eMysteryPrizes.PRIZE_SMALL_BLOCKYDASH_CURRENCY,
                                                                        cMysteryBoxManager.eMysteryPrizes.PRIZE_SMALL_BLOCKYRILEY_CURRENCY
                                                                    };

    /// <summary>
    /// Only its name and amount are shown, in the two jackpot text fields; it gets no icon.
    /// </summary>
    private cMysteryBoxManager.eMysteryPrizes m_JackpotPrize = cMysteryBoxManager.eMysteryPrizes.PRIZE_TIER7_GEMS_CURRENCY;





    /// ///////////////////// PURE VIRTUAL FUNCTION IMPLEMENTATIONS   //////////////////////////////
    public override bool SetupPopup()
    {
        // SetupPopup has no work of its own and always reports the popup as ready.
        UpdateContents();
        return true;
    }


    protected override void UpdateContents()
    {
        //  Set up the reward list text
        for (int i = 0; i < m_PrizeBoxes.Length; i++)
        {
            // Guards the m_PrizeList read. With the nine entries above and, say, twelve boxes,
            // only boxes 0 to 8 are filled and boxes 9 to 11 are left untouched.
            if (i < m_PrizeList.Length)
            {
                // The icon and the text are set independently, so a prize with no icon case still
                // gets its amount and title.
                SwapIcon(m_PrizeList[i], i);
                SetUpText(m_PrizeList[i], i);
            }
        }

        //  Set up the jackpot text
        string jackpotItemName = string.Empty;
        int jackpotAmount = 0;
        // The name and amount come back through the ref parameters. The empty string and zero
        // above are only their starting values before the call.
        cMysteryBoxManager.GetInstance().GetPrizeDetails(m_JackpotPrize, ref jackpotItemName, ref jackpotAmount);
        // The exclamation mark is appended to the name after the lookup, so it appears in the
        // title text only.
        jackpotItemName += "!";
        m_JackpotTitleText.SetText(jackpotItemName, 0);
        // The "#,##0" pattern adds digit grouping and no decimals, so 25000 shows as "25,000"
        // under an English culture; the separator follows the current culture.
        m_JackpotAmountText.SetText(jackpotAmount.ToString("#,##0"), 0);
    }


    private void SwapIcon(cMysteryBoxManager.eMysteryPrizes prize, int prizeIndex)
    {
        // Prize values are grouped by family, and every member of a family maps to one sprite.
        switch (prize)
        {
            // Gem tiers 1 to 7 all use the diamond sprite; only the amount text tells them apart.
            case cMysteryBoxManager.eMysteryPrizes.PRIZE_TIER1_GEMS_CURRENCY:
                m_PrizeBoxes[prizeIndex].ChangeIcon(m_DiamondSprite);
                break;
            case cMysteryBoxManager.eMysteryPrizes.PRIZE_TIER2_GEMS_CURRENCY:
                m_PrizeBoxes[prizeIndex].ChangeIcon(m_DiamondSprite);
                break;
            case cMysteryBoxManager.eMysteryPrizes.PRIZE_TIER3_GEMS_CURRENCY:
                m_PrizeBoxes[prizeIndex].ChangeIcon(m_DiamondSprite);
                break;
            case cMysteryBoxManager.eMysteryPrizes.PRIZE_TIER4_GEMS_CURRENCY:
                m_PrizeBoxes[prizeIndex].ChangeIcon(m_DiamondSprite);
                break;
            case cMysteryBoxManager.eMysteryPrizes.PRIZE_TIER5_GEMS_CURRENCY:
                m_PrizeBoxes[prizeIndex].ChangeIcon(m_DiamondSprite);
                break;
            case cMysteryBoxManager.eMysteryPrizes.PRIZE_TIER6_GEMS_CURRENCY:
                m_PrizeBoxes[prizeIndex].ChangeIcon(m_DiamondSprite);
                break;
            case cMysteryBoxManager.eMysteryPrizes.PRIZE_TIER7_GEMS_CURRENCY:
                m_PrizeBoxes[prizeIndex].ChangeIcon(m_DiamondSprite);
                break;



            case cMysteryBoxManager.eMysteryPrizes.PRIZE_SMALL_MICROFILMS_CURRENCY:
                m_PrizeBoxes[prizeIndex].ChangeIcon(m_MicrofilmSprite);
                break;
            case cMysteryBoxManager.eMysteryPrizes.PRIZE_MEDIUM_MICROFILMS_CURRENCY:
                m_PrizeBoxes[prizeIndex].ChangeIcon(m_MicrofilmSprite);
                break;
            case cMysteryBoxManager.eMysteryPrizes.PRIZE_LARGE_MICROFILMS_CURRENCY:
                m_PrizeBoxes[prizeIndex].ChangeIcon(m_MicrofilmSprite);
                break;



            case cMysteryBoxManager.eMysteryPrizes.PRIZE_SMALL_BLOCKYDASH_CURRENCY:
                m_PrizeBoxes[prizeIndex].ChangeIcon(m_DashBlockSprite);
                break;
            case cMysteryBoxManager.eMysteryPrizes.PRIZE_MEDIUM_BLOCKYDASH_CURRENCY:
                m_PrizeBoxes[prizeIndex].ChangeIcon(m_DashBlockSprite);
                break;
            case cMysteryBoxManager.eMysteryPrizes.PRIZE_LARGE_BLOCKYDASH_CURRENCY:
                m_PrizeBoxes[prizeIndex].ChangeIcon(m_DashBlockSprite);
                break;



            case cMysteryBoxManager.eMysteryPrizes.PRIZE_SMALL_BLOCKYRILEY_CURRENCY:
                m_PrizeBoxes[prizeIndex].ChangeIcon(m_RileyBlockSprite);
                break;
            case cMysteryBoxManager.eMysteryPrizes.PRIZE_MEDIUM_BLOCKYRILEY_CURRENCY:
                m_PrizeBoxes[prizeIndex].ChangeIcon(m_RileyBlockSprite);
                break;
            case cMysteryBoxManager.eMysteryPrizes.PRIZE_LARGE_BLOCKYRILEY_CURRENCY:
                m_PrizeBoxes[prizeIndex].ChangeIcon(m_RileyBlockSprite);
                break;



            case cMysteryBoxManager.eMysteryPrizes.PRIZE_SMALL_SWIMSUIT_DASH_CURRENCY:
                m_PrizeBoxes[prizeIndex].ChangeIcon(m_DashSwimsuitSprite);
                break;
            case cMysteryBoxManager.eMysteryPrizes.PRIZE_MEDIUM_SWIMSUIT_DASH_CURRENCY:
                m_PrizeBoxes[prizeIndex].ChangeIcon(m_DashSwimsuitSprite);
                break;
            case cMysteryBoxManager.eMysteryPrizes.PRIZE_LARGE_SWIMSUIT_DASH_CURRENCY:
                m_PrizeBoxes[prizeIndex].ChangeIcon(m_DashSwimsuitSprite);
                break;



            case cMysteryBoxManager.eMysteryPrizes.PRIZE_SMALL_SWIMSUIT_GOODTUG_CURRENCY:
                m_PrizeBoxes[prizeIndex].ChangeIcon(m_GoodtugSwimsuitSprite);
                break;
            case cMysteryBoxManager.eMysteryPrizes.PRIZE_MEDIUM_SWIMSUIT_GOODTUG_CURRENCY:
                m_PrizeBoxes[prizeIndex].ChangeIcon(m_GoodtugSwimsuitSprite);
                break;
            case cMysteryBoxManager.eMysteryPrizes.PRIZE_LARGE_SWIMSUIT_GOODTUG_CURRENCY:
                m_PrizeBoxes[prizeIndex].ChangeIcon(m_GoodtugSwimsuitSprite);
                break;



            // The 5X multiplier prize is shown with the score boost sprite.
            case cMysteryBoxManager.eMysteryPrizes.PRIZE_5X_MULTIPLIERS:
                m_PrizeBoxes[prizeIndex].ChangeIcon(m_ScoreBoostSprite);
                break;



            case cMysteryBoxManager.eMysteryPrizes.PRIZE_AIRDROPS:
                m_PrizeBoxes[prizeIndex].ChangeIcon(m_AirDropSprite);
                break;

            case cMysteryBoxManager.eMysteryPrizes.PRIZE_STANDARD_DRONE:
                m_PrizeBoxes[prizeIndex].ChangeIcon(m_DroneSprite);
                break;



            // Any prize value not listed leaves the box's existing icon in place.
            default:
                break;
        }
    }


    private void SetUpText(cMysteryBoxManager.eMysteryPrizes prize, int prizeIndex)
    {
        //  Get the reward details
        string rewardItemName = string.Empty;
        int prizeAmount = 0;
        // Looked up fresh for each box, so the box shows whatever amount and name the manager
        // reports for that prize at setup time.
        cMysteryBoxManager.GetInstance().GetPrizeDetails(prize, ref rewardItemName, ref prizeAmount);

        // Amount is passed as an int and title as a string; formatting them is left to the info
        // box.
        m_PrizeBoxes[prizeIndex].ChangeAmount(prizeAmount);
        m_PrizeBoxes[prizeIndex].ChangeTitle(rewardItemName);
    }
}
