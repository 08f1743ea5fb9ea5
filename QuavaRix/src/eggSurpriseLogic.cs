/*
 * Opens a prize egg when the player taps: it spends one egg, draws a weighted random prize from
 * parallel prefab and percentage arrays, shows the prize under a holder object with a label, and
 * credits the matching player statistic. The egg clip's playback time doubles as the tap gate, so
 * recountEggs must rewind it before the first tap. The shared eggsToOpen field is decremented per
 * tap and written back over the stored egg count; when it reaches zero, a coroutine hides the
 * panel after a delay.
 */
using UnityEngine;
using System.Collections;
using QuavaRix.StatsSystem;
using System.Collections.Generic;

public class eggSurpriseLogic : MonoBehaviour
{
    /// <summary>
    /// Prefabs drawn as prizes, matched by index to chances; the prefab's name, not its position,
    /// decides which reward is credited.
    /// </summary>
    public GameObject[] figures;
    /// <summary>
    /// Percentage weight per figure, read in order as back-to-back slices of 0..99; it must have at
    /// least as many entries as figures.
    /// </summary>
    public int[] chances;
    public GameObject figureHolder;
    public Animation eggOpenAnim;
    public UILabel collectName;
    private string figureName;
    /// <summary>
    /// Local egg counter that clickOpenEgg decrements and saves, so it has to hold the current
    /// stored count before the first tap.
    /// </summary>
    public float eggsToOpen = 0f;
    public UILabel eggCount;
    public HQSystem HQSystem;
    public UIPlayTween giftCoinsBtn;
    public void clickOpenEgg()
    {
        // A tap is taken only with eggs left, once the open clip is past 3.5 s or back at its start,
        // so taps during an opening are ignored.
        if (PlayerStatistics.getValue("User_Eggs") > 0f && (eggOpenAnim["EggOpenAnim"].time > 3.5f || eggOpenAnim["EggOpenAnim"].time < (0.01f)))
        {
            // The field, not the stored value, is decremented and then written over "User_Eggs",
            // so the stat ends up equal to this field.
            eggsToOpen--;
            PlayerStatistics.updateValue("User_Eggs", eggsToOpen, false);
            eggCount.text = eggsToOpen.ToString();
            RandomSpawn();
        }
    }
    /// <summary>
    /// Shows the stored egg count and rewinds the clip; setting time to 0 meets the under-0.01 half
    /// of the tap check in clickOpenEgg.
    /// </summary>
    public void recountEggs()
    {
        eggOpenAnim["EggOpenAnim"].time = 0;
        eggOpenAnim["EggOpenAnim"].speed = -1;
        eggOpenAnim.Play("EggOpenAnim");
        eggCount.text = "" + PlayerStatistics.getValue("User_Eggs");
    }
    void bringBackFigure()
    {
    }
    void RandomSpawn()
    {
        // The integer overload excludes the upper bound, so rand is 0 to 99.
        int rand = Random.Range(0, 100);
        int cumulativeSum = 0;
        for (int i = 0; i < this.figures.Length; i++)
        {
            int newSum = cumulativeSum + chances[i];
            // With chances {50, 30, 20} and rand 65, index 0 covers 0..49 and fails, index 1
            // covers 50..79 and wins; slices do not overlap, so with non-negative chances at most
            // one index matches, and if chances total under 100 a high roll gives no prize.
            if (rand >= cumulativeSum && rand < newSum)
            {
                // The previous prize is cleared from the holder so only the new clone stays shown.
                foreach (Transform child in figureHolder.transform)
                {
                    Destroy(child.gameObject);
                }
                GameObject clone = (GameObject)Instantiate(figures[i]);
                clone.transform.parent = figureHolder.transform;
                clone.transform.localPosition = new Vector3(0,0,0);
                // Scale 4 and no rotation suit the figure prizes; the prize cases below replace
                // them for coins, hearts, rockets and similar models.
                clone.transform.localScale = new Vector3(4,4,4);
                clone.transform.localRotation = Quaternion.identity;
                // Plays the clip forward from the start; until it passes 3.5 s, further taps fail
                // the gate in clickOpenEgg.
                eggOpenAnim["EggOpenAnim"].time = 0;
                eggOpenAnim["EggOpenAnim"].speed = 1;
                eggOpenAnim.Play("EggOpenAnim");
                AudioSystem.PlaySound("award", false, (int)SoundChannels.Sound1);
                // The second sound is delayed by the coroutine below so it follows the award
                // sound.
                StartCoroutine(playSoundRings());
                // The switch reads the prefab's name, since the clone's name differs from it.
                switch (figures[i].name)
                {
                    case "c1":
                        figureName = "Ghost";
                        collectName.text = "+1 " + figureName + " Figure";
                        // For "c1" this adds 1 to "Total_GhostCollects".
                        PlayerStatistics.updateValue("Total_" + figureName + "Collects", 1, true);
                        break;
                    case "c2":
                        figureName = "Kitty";
                        collectName.text = "+1 " + figureName + " Figure";
                        PlayerStatistics.updateValue("Total_" + figureName + "Collects", 1, true);
                        break;
                    case "c3":
                        figureName = "Veil";
                        collectName.text = "+1 " + figureName + " Figure";
                        PlayerStatistics.updateValue("Total_" + figureName + "Collects", 1, true);
                        break;
                    case "c4":
                        figureName = "Shadow";
                        collectName.text = "+1 " + figureName + " Figure";
                        PlayerStatistics.updateValue("Total_" + figureName + "Collects", 1, true);
                        break;
                    case "c5":
                        figureName = "Woof";
                        collectName.text = "+1 " + figureName + " Figure";
                        PlayerStatistics.updateValue("Total_" + figureName + "Collects", 1, true);
                        break;
                    case "c6":
                        figureName = "Voodoo";
                        collectName.text = "+1 " + figureName + " Figure";
                        PlayerStatistics.updateValue("Total_" + figureName + "Collects", 1, true);
                        break;
                    case "c7":
                        figureName = "Bullet";
                        collectName.text = "+1 " + figureName + " Figure";
                        PlayerStatistics.updateValue("Total_" + figureName + "Collects", 1, true);
                        break;
                    case "c8":
                        figureName = "Cutlass";
                        collectName.text = "+1 " + figureName + " Figure";
                        PlayerStatistics.updateValue("Total_" + figureName + "Collects", 1, true);
                        break;
                    case "c9":
                        figureName = "Wheels";
                        collectName.text = "+1 " + figureName + " Figure";
                        PlayerStatistics.updateValue("Total_" + figureName + "Collects", 1, true);
                        break;
                    case "c10":
                        // Non-figure prizes credit a currency or item stat and set their own scale
                        // and rotation for the model.
                        collectName.text = "+100 Coins";
                        PlayerStatistics.updateValue("User_Coins", 100, true);
                        clone.transform.localScale = new Vector3(30,30,30);
                        clone.transform.localRotation = Quaternion.identity;
                        break;
                    case "c11":
                        collectName.text = "+1000 Coins";
                        PlayerStatistics.updateValue("User_Coins", 1000, true);
                        clone.transform.localScale = new Vector3(30, 30, 30);
                        clone.transform.localRotation = Quaternion.identity;
                        break;
                    case "c12":
                        collectName.text = "+5 Ghosts";
                        PlayerStatistics.updateValue("User_Ghostings", 5, true);
                        clone.transform.localScale = new Vector3(40, 40, 40);
                        clone.transform.localRotation = Quaternion.Euler(0, 197, 0);
                        break;
                    case "c13":
                        collectName.text = "+5 Rockets";
                        PlayerStatistics.updateValue("User_Rockets", 5, true);
                        clone.transform.localScale = new Vector3(40, 40, 40);
                        clone.transform.localRotation = Quaternion.Euler(0, 197, 0);
                        break;
                    case "c14":
                        collectName.text = "+10 Rockets";
                        PlayerStatistics.updateValue("User_Rockets", 10, true);
                        clone.transform.localScale = new Vector3(40, 40, 40);
                        clone.transform.localRotation = Quaternion.Euler(0, 197, 0);
                        break;
                    case "c15":
                        collectName.text = "+1 Heart";
                        PlayerStatistics.updateValue("User_Hearts", 1, true);
                        clone.transform.localScale = new Vector3(30, 30, 30);
                        clone.transform.localRotation = Quaternion.identity;
                        break;
                    case "c16":
                        collectName.text = "+3 Hearts";
                        PlayerStatistics.updateValue("User_Hearts", 3, true);
                        clone.transform.localScale = new Vector3(30, 30, 30);
                        clone.transform.localRotation = Quaternion.identity;
                        break;
                    case "c17":
                        collectName.text = "+5 Gas Cans";
                        PlayerStatistics.updateValue("User_GasCans", 5, true);
                        clone.transform.localScale = new Vector3(40, 40, 40);
                        clone.transform.localRotation = Quaternion.Euler(0, 197, 0);
                        break;
                    case "c18":
                        // No statistic is changed for this prize; only the label is set.
                        collectName.text = "A Free Game";
                        break;
                    // An unknown prefab name leaves the label showing the previous prize.
                    default:
                        break;
                }
            }
            cumulativeSum = newSum;
        }
        // Counted once per call, even when the roll matched no slice.
        BedbugAchievements.reportProgressOn("Total_EggsOpen", 1, true);
        // The exact float comparison holds because eggsToOpen only moves in whole steps of 1.
        if (eggsToOpen == 0)
        {
            StartCoroutine(closePanel());
        }
    }
    IEnumerator closePanel()
    {
        // The wait lets the opening clip and sounds finish before the panel goes away.
        yield return new WaitForSeconds(6);
        this.gameObject.SetActive(false);
        // Runs after the panel is hidden so the HQ buttons reflect the spent eggs.
        HQSystem.checkButtonStates();
        AdsSystem.showAd();
    }
    IEnumerator playSoundRings()
    {
        // Delay of 1.7 s after the award sound before the rings sound plays on the same channel.
        yield return new WaitForSeconds(1.7f);
        AudioSystem.PlaySound("rings", false, (int)SoundChannels.Sound1);
    }
}
