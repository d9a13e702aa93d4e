/*
 * Applies a badge's effect when it is used, dispatching on BadgeType to helpers that act through
 * controllers found on the main camera. It then charges the badge's price once and reports the use
 * in multiplayer. The Luck badge rolls a random good or bad outcome and applies it after a short
 * tween delay. BadgeBarScript is a separate helper that removes its own object after 25 seconds or
 * on request. Start must run before StartBehavior, since the helpers use the references it caches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class BadgeBarScript : MonoBehaviour
{
    public BadgeBarScript() {}

    private void Start()
    {
        StartCoroutine("KillBar");
    }

    /// <summary>
    /// Removes the bar after 25 s if EarlyDestroy has not already destroyed it.
    /// </summary>
    IEnumerator KillBar()
    {
        yield return new WaitForSeconds(25f);
        Destroy(gameObject);
    }

    public void EarlyDestroy()
    {
        Destroy(gameObject);
    }
}

public class BadgeBehavior : MonoBehaviour
{
    public int BadgeType;
    // Id 1 -> Wildcard
    // Id 2 -> Barrier **
    // Id 3 -> Pill
    // Id 4 -> Chomp
    // Id 5 -> Tank
    // Id 6 -> Puncher
    // Id 7 -> Luck
    // Id 8 -> Punk **
    // Id 9 -> Shield

    // Tem valores para os badges!
    public int BadgeValue;
    public GameObject Chomp;
    public bool BadgeUsed;
    gameConstructor GameConstructorScript;
    selectedController SelectedControllerScript;
    StackManager stackManager;
    BadgeManager Bmanager;
    public AudioClip PillAudio;
    TilesController Tcontroller;
    badgeSelectionController Bcontrol;
    float rBadge;
    int Effect;

    /// <summary>
    /// Caches controllers from the main camera; the badge helpers below read these fields.
    /// </summary>
    private void Start()
    {
        GameConstructorScript = Camera.main.GetComponent<gameConstructor>();
        SelectedControllerScript = Camera.main.GetComponent<selectedController>();
        stackManager = Camera.main.GetComponent<StackManager>();
        Bmanager = Camera.main.GetComponent<BadgeManager>();
        Tcontroller = Camera.main.GetComponent<TilesController>();
    }

    /// <summary>
    /// Types 2, 8, 13, 14 and 16, and any value outside 1 to 18, apply no effect here. They still
    /// go through the charging and progress steps below.
    /// </summary>
    public void StartBehavior()
    {
        switch (BadgeType)
        {
            case 1:
                WildcardB();
                break;
            case 2:
                break;
            case 3:
                PillB(false);
                break;
            case 4:
                ChompB(1);
                break;
            case 5:
                TankB(1);
                break;
            case 6:
                PuncherB(1);
                break;
            case 7:
                RandomB();
                break;
            case 8:
                break;
            case 9:
                ShieldB();
                break;
            case 10:
                ChompB(2);
                break;
            case 11:
                TankB(2);
                break;
            case 12:
                PuncherB(2);
                break;
            case 13:
                break;
            case 14:
                break;
            case 15:
                Bmanager.PutBadgeFlag(BadgeType);
                break;
            case 16:
                break;
            case 17:
                TankB(3);
                break;
            case 18:
                BigBoomB();
                break;
        }

        // Wildcard (1) and the Puncher types (6, 12) are never charged here. Every other type is
        // charged once, with BadgeUsed preventing a second charge, and nothing is deducted when
        // FreeOrOwnedBadge returns true.
        if (!BadgeUsed)
        {
            if (BadgeType != 1 && BadgeType != 6 && BadgeType != 12)
            {
                if (!DataControl.Instance.FreeOrOwnedBadge(BadgeType))
                    DataControl.Instance.AddBaikoins(-BadgeValue);

                BadgeUsed = true;
            }
        }

        // At progress 3, using a badge stores 4 under FirstRun and sends a matching analytics
        // event.
        if (GameConstructorScript.PlayerProgress.Equals(3))
        {
            PlayerPrefs.SetInt("FirstRun", 4);
            Analytics.CustomEvent("PlayerProgress", new Dictionary<string, object> { { "progress", 4 } });
        }

        // Only the types that go through the charging step above are announced to other players.
        if (BadgeType != 1 && BadgeType != 6 && BadgeType != 12)
        {
            if (gameConstructor.IsMultiplayer)
            {
                MultiplayerController.Instance.SendBadgeUsedMessage(BadgeType);
            }
        }
    }

    void PuncherB(int p)
    {
        // Punch is a static field of touchController, so the value is shared by all its instances.
        touchController.Punch = p;
    }

    void ShieldB()
    {
        // Shield //
        GameConstructorScript.Shielded = true;
        // PillB(true) skips the pill UI animation and instead schedules ShieldTime, which clears
        // Shielded after 26 s.
        PillB(true);
        Bmanager.PutBadgeFlag(9);
    }

    void ShieldTime()
    {
        GameConstructorScript.Shielded = false;
    }

    void BigBoomB()
    {
        GameConstructorScript.BigBoomStart();
    }

    void ChompB(int Type)
    {
        // Instancia Chomp
        Vector3 ChompPos = GameConstructorScript.ReturnPosFromRand(Tcontroller.ColWithMostTiles());
        ChompPos.z = 0;

        GameObject ChompLocal = Instantiate(Chomp, ChompPos, Quaternion.identity);

        // Type 2 sets GoodBoy on the spawned ChompScript; type 1 leaves it at its default.
        if (Type == 2)
            ChompLocal.GetComponent<ChompScript>().GoodBoy = true;
    }

    void PillB(bool isShield)
    {
        AudioManager.Instance.PlaySingle(PillAudio);

        if (isShield == false)
            Bmanager.PillUiAnim();
        else
            Invoke("ShieldTime", 26f);

        Tcontroller.StartPillRoutine();
    }

    void TankB(int type)
    {
        // Ativa Tank
        GameConstructorScript.ActivateTank(type);
    }

    void WildcardB()
    {
        // Ativa Wildcard
        GameConstructorScript.WildOnWord = true;
        // The wildcard joins the word as the letter W, and this badge object is added as its entry
        // in wordFormedObjects. The selected tiles are then repositioned and animated for the new
        // word length.
        touchController.wordFormed.Add("W");
        touchController.wordFormedObjects.Add(gameObject);
        SelectedControllerScript.rePositionSelecteds(true);
        GameConstructorScript.AnimateSelectedTiles(touchController.wordFormed.Count);
    }

    void RandomB()
    {
        if (Bcontrol == null)
            Bcontrol = GetComponent<badgeSelectionController>();

        // Values above 0.5 take the good branch and all others the bad one, so each branch is
        // about equally likely.
        rBadge = Random.value;

        if (rBadge > 0.5f) // Bom efeito
        {
            Bmanager.GetLucky(true);
            // Random.Range with integers excludes the upper bound, so good effects fall in 1 to 8
            // and bad effects in 1 to 7.
            Effect = Random.Range(1, 9);

            if (Effect.Equals(5))
                Bcontrol.LuckyRolledGoodBoy = true;

            // When a tank is already requested, tank results 3 and 6 are rerolled. Otherwise,
            // rolling one marks a tank as requested.
            if (Bmanager.IsTankRequested)
            {
                while (Effect.Equals(3) || Effect.Equals(6)) // Apenas 1 tanque por vez
                {
                    Effect = Random.Range(1, 7);
                }
            }
            else if (Effect.Equals(3) || Effect.Equals(6))
            {
                Bcontrol.LuckyRolledTank = true;
                Bmanager.IsTankRequested = true;
            }

            // Only one shield at a time: 4 is rerolled while Shielded is true. A rolled shield
            // sets Shielded immediately, before the delayed effect runs.
            if (GameConstructorScript.Shielded)// Apenas 1 shield por vez.
            {
                // Shield já em efeito.
                while (Effect.Equals(4))
                {
                    Effect = Random.Range(1, 7);
                }
            }
            else if (Effect.Equals(4))
            {
                GameConstructorScript.Shielded = true;
                Bcontrol.LuckyShield = true;
            }

            // The switch runs 1.2 s later and reads the field Effect as it stands at that moment.
            LeanTween.value(0, 1, 1.2f).setOnComplete(() =>
            {
                switch (Effect)
                {
                    case 1: // Pill
                        PillB(false);
                        break;
                    case 2: // Chomp normal
                        ChompB(1);
                        break;
                    case 3: // Tanque Injetor
                        TankB(4);
                        break;
                    case 4: // Shield
                        ShieldB();
                        break;
                    case 5: // Chomp bom
                        ChompB(2);
                        break;
                    case 6: // Tanque bomb
                        TankB(5);
                        break;
                    case 7: // Cut
                        GameConstructorScript.LuckyCut();
                        break;
                    case 8: // Stack
                        stackManager.LuckyStack();
                        break;
                }
            });
        }
        else // Mal efeito
        {
            Bmanager.GetLucky(false);
            Effect = Random.Range(1, 8);

            // Magnetism (2) is rerolled while MagnetOnGame is true.
            if (GameConstructorScript.MagnetOnGame) // Apenas 1 magnetismo por vez
            {
                while (Effect.Equals(2))
                {
                    Effect = Random.Range(1, 8);
                }
            }

            LeanTween.value(0, 1, 0.6f).setOnComplete(() =>
            {
                switch (Effect)
                {
                    case 1: // Meteoro
                        GameConstructorScript.LuckyTrapSpawn(1);
                        break;
                    case 2: // Magnetismo
                        GameConstructorScript.LuckyTrapSpawn(2);
                        break;
                    case 3: // Esfera
                        GameConstructorScript.LuckyTrapSpawn(3);
                        break;
                    case 4: // Lightning
                        GameConstructorScript.LuckyTrapSpawn(4);
                        break;
                    case 5: // Hook
                        GameConstructorScript.LuckyTrapSpawn(5);
                        break;
                    case 6: // Cobra
                        GameConstructorScript.LuckyTrapSpawn(6);
                        break;
                    case 7: // Linha
                        // The line spawn waits a further 0.2 s, 0.8 s after the roll in total.
                        LeanTween.value(0, 1, 0.2f).setOnComplete(() =>
                        {
                            GameConstructorScript.LuckySpawnLine();
                        });
                        break;
                }
            });
        }
    }

    /// <summary>
    /// Reports what using this badge would cost. It returns 0 before Start has found BadgeManager,
    /// once the badge has been charged, or when FreeOrOwnedBadge is true; otherwise it returns
    /// BadgeValue.
    /// </summary>
    public int BadgeUsedPrice()
    {
        if (!Bmanager)
            return 0;

        if (!BadgeUsed)
        {
            if (!DataControl.Instance.FreeOrOwnedBadge(BadgeType))
                return BadgeValue;
        }

        return 0;
    }

    public void Unselected()
    {
        // Zeroing the value makes BadgeUsedPrice return 0 and makes any later charge in
        // StartBehavior deduct nothing.
        BadgeValue = 0;
    }
}
