/*
 * Runs one match on a board of pearl buttons where each turn takes one or more pearls from a
 * single row, between two humans or a human and the PC. The UI calls RemovePearlAt and AddPearlAt.
 * A pearl taken during a turn is only made non-interactable, so it can be put back until the turn
 * closes; CloseTurn then hides it for good. On PC turns, MovePC passes per-row counts to PcAI and
 * RemovePearlsAt plays the returned move. Input is ignored until the start sequence from
 * RestartGame sets started. The side whose turn leaves at most one pearl is stored in Data.winner
 * before the game-over scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Keeps the first instance. Unity treats a destroyed object as null here, so the manager in a
    /// newly loaded scene takes over.
    /// </summary>
    public static GameManager instance = null;

    public Button[] pearls;
    public Text textPlayer;
    public Image imagePlayer1;
    public Image imagePlayer2;
    public Sprite spritePlayer1;
    public Sprite spritePlayer2;
    public Sprite spritePcEasy;
    public Sprite spritePcMedium;
    public Sprite spritePcHard;
    public Sprite spritePcExtreme;
    public Image imageSprite;
    public Image imageStartSprite;
    public Text textStartTurn;
    public GameObject panelStart;
    public GameObject panelTutorial;
    public Button buttonEndTurn;

    public AudioClip audioPearl;
    public AudioClip audioButton;

    /// <summary>
    /// Exactly one of these three flags is true, since turnPlayer2 and turnPc are derived from
    /// turnPlayer1 and the mode.
    /// </summary>
    bool turnPlayer1;
    bool turnPlayer2;
    bool turnPc;
    /// <summary>
    /// -1 means no row is chosen yet this turn. The first pearl taken fixes the row.
    /// </summary>
    int currentRow;
    int turn;
    /// <summary>
    /// Pearls taken so far this turn and still not put back.
    /// </summary>
    int removedPearls;
    /// <summary>
    /// Gates all human input through CanAction; it is false before the start sequence ends and
    /// after game over.
    /// </summary>
    bool started;
    GameMode mode;

    void Awake()
    {
        if (instance == null) {
            instance = this;
        } else if (instance != this) {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        RestartGame();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void RestartGame()
    {
        started = false;

        mode = Data.mode;
        turn = 0;
        // The stored starter flips for the next game, so sides alternate. For example, starter
        // player makes player 1 start now and leaves pc for the next restart; in two-player mode
        // pc means player 2 starts.
        turnPlayer1 = (Data.starter == GamePlayer.player);
        Data.starter = (Data.starter == GamePlayer.player) ? GamePlayer.pc : GamePlayer.player;
        turnPlayer2 = IsPcMode() ? false : !turnPlayer1;
        turnPc = IsPcMode() ? !turnPlayer1 : false;
        currentRow = -1;
        buttonEndTurn.gameObject.SetActive(false);

        ResetTurn();
        RefreshUI();
        ResetPearls();

        imagePlayer1.sprite = spritePlayer1;
        imagePlayer2.sprite = GetOpponentSprite();

        // The first time, the tutorial is shown instead, and HideTutorialPanel runs the start
        // sequence when it closes.
        if (Storage.GetNoShowTutorial()) {
            StartCoroutine(RoutineStartGame(false));
        } else {
            ShowPanel(panelTutorial);
        }
    }

    Sprite GetOpponentSprite()
    {
        if (mode == GameMode.easy) {
            return spritePcEasy;
        } else if (mode == GameMode.medium) {
            return spritePcMedium;
        } else if (mode == GameMode.hard) {
            return spritePcHard;
        } else if (mode == GameMode.extreme) {
            return spritePcExtreme;
        }
        return spritePlayer2;
    }

    bool IsPcMode()
    {
        return (mode == GameMode.easy ||
               mode == GameMode.medium ||
               mode == GameMode.hard ||
               mode == GameMode.extreme);
    }

    void ShowStartPanel()
    {
        if (turnPlayer1) {
            textStartTurn.text = Localize(IsPcMode() ? "YOU START" : "PLAYER 1 STARTS");
            imageStartSprite.sprite = spritePlayer1;
        } else {
            textStartTurn.text = turnPc ? Localize("PC STARTS") : Localize("PLAYER 2 STARTS");
            imageStartSprite.sprite = GetOpponentSprite();
        }
        ShowPanel(panelStart);
    }

    public void ShowTutorialPanel()
    {
        PlayAudioButton();
        ShowPanel(panelTutorial);
    }

    public void HideTutorialPanel()
    {
        PlayAudioButton();
        HidePanel(panelTutorial);
        // Only the first closing starts the game and sets the flag, so reopening the tutorial
        // later does not rerun the start sequence.
        if (!Storage.GetNoShowTutorial()) {
            StartCoroutine(RoutineStartGame(true));
            Storage.SetNoShowTutorial(true);
        }
    }

    /// <summary>
    /// Timing is an optional 1 s pause, the start panel for 2 s, then 1 s after hiding it before
    /// input is enabled.
    /// </summary>
    IEnumerator RoutineStartGame(bool wait)
    {
        if (wait) {
            yield return new WaitForSeconds(1.0f);
        }

        ShowStartPanel();

        yield return new WaitForSeconds(2.0f);

        HidePanel(panelStart);

        yield return new WaitForSeconds(1.0f);

        StartGame();
    }

    void StartGame()
    {
        started = true;

        // If the PC opens, its move is scheduled here because no human action will trigger it.
        if (turnPc) StartCoroutine(MovePC());
    }

    void RefreshUI()
    {
        if (turnPlayer1) {
            textPlayer.text = Localize(IsPcMode() ? "YOUR TURN" : "PLAYER 1 TURN");
            imageSprite.sprite = spritePlayer1;
        } else {
            textPlayer.text = turnPc ? Localize("PC TURN") : Localize("PLAYER 2 TURN");
            imageSprite.sprite = GetOpponentSprite();
        }
    }

    string Localize(string str)
    {
        if (LocalizationManager.instance != null) {
            return LocalizationManager.instance.Localized(str);
        }
        return str;
    }

    void ResetPearls()
    {
        foreach (Button pearl in pearls) {
            pearl.interactable = true;
            pearl.gameObject.SetActive(true);
        }
    }

    bool CanAction()
    {
        // turnPlayer2 can only be true in two-player mode, so humans act only on their own turns
        // and never during the PC's.
        return started && (turnPlayer1 || (turnPlayer2 && mode == GameMode.player));
    }

    public bool RemovePearlAt(int row, Button pearl)
    {
        // Rejects pearls hidden in earlier turns and pearls already taken this turn.
        if (!CanAction() || !pearl.IsActive() || !pearl.IsInteractable()) {
            return false;
        }

        if (currentRow == -1) {
            currentRow = row;
        }

        if (currentRow == row) {
            if (AudioManager.instance != null) {
                AudioManager.instance.PlayOneShot(audioPearl);
            }

            ++removedPearls;

            // The first pearl taken shows the end-turn button.
            if (removedPearls == 1) {
                StartEndButtonAnimation();
            } else if (removedPearls == 0) {
                StopEndButtonAnimation();
            }

            pearl.interactable = false;

            // When at most one pearl remains, the turn ends at once, without waiting for the
            // button.
            if (IsGameOver()) {
                EndTurn();
            }

            return true;
        }
        return false;
    }

    public bool AddPearlAt(int row, Button pearl)
    {
        // Only a pearl taken this turn can return: it must be non-interactable but still active,
        // and CloseTurn deactivates pearls from earlier turns.
        if (!CanAction() || !pearl.IsActive() || pearl.IsInteractable()) {
            return false;
        }

        if (currentRow == row) {
            if (AudioManager.instance != null) {
                AudioManager.instance.PlayOneShot(audioPearl);
            }

            --removedPearls;

            pearl.interactable = true;

            // Going from two to one restarts the button animation. Reaching zero hides the button
            // and frees the row.
            if (removedPearls == 1) {
                StartEndButtonAnimation();
            } else if (removedPearls == 0) {
                StopEndButtonAnimation();
                //resetta la riga attuale: il giocatore può aggiungere pedine su un'altra riga
                currentRow = -1;
            }

            return true;
        }
        return false;
    }

    public bool CanEndTurn()
    {
        // At least one pearl must have been taken this turn.
        return started && CanAction() && removedPearls > 0;
    }

    public void EndTurn()
    {
        if (CanEndTurn()) {
            PlayAudioButton();
            StopEndButtonAnimation();
            CloseTurn();
        }
    }

    void StartEndButtonAnimation()
    {
        buttonEndTurn.gameObject.SetActive(true);
        Animation animation = buttonEndTurn.GetComponent<Animation>();
        if (animation != null) {
            animation.Play();
        }
    }

    void StopEndButtonAnimation()
    {
        buttonEndTurn.gameObject.SetActive(false);
        Animation animation = buttonEndTurn.GetComponent<Animation>();
        if (animation != null) {
            // Rewind and Sample reset the button to its first frame before stopping, so the next
            // show starts from the initial pose.
            animation.Rewind();
            animation.Sample();
            animation.Stop();
        }
    }

    void ResetTurn()
    {
        currentRow = -1;
        removedPearls = 0;
    }

    void CloseTurn()
    {
        ResetTurn();

        // On game over the turn flags are not flipped, so GoGameOver credits the side whose turn
        // just ended.
        if (IsGameOver()) {
            GoGameOver();
        } else {
            turnPlayer1 = !turnPlayer1;
            turnPlayer2 = IsPcMode() ? false : !turnPlayer1;
            turnPc = IsPcMode() ? !turnPlayer1 : false;
            ++turn;

            RefreshUI();

            // Hiding the pearls taken this turn makes them permanent, because AddPearlAt requires
            // an active pearl.
            foreach (Button pearl in pearls) {
                if (!pearl.IsInteractable()) {
                    pearl.gameObject.SetActive(false);
                }
            }

            if (turnPc) {
                StartCoroutine(MovePC());
            }
        }
    }

    bool IsGameOver()
    {
        int rest = 0;
        foreach (Button pearl in pearls) {
            if (pearl.IsInteractable()) {
                ++rest;
            }
        }
        // Hidden pearls are non-interactable, so they are not counted. For example, two pearls
        // left continues the game, and one or none ends it.
        return rest <= 1;
    }

    void GoGameOver()
    {
        // Clearing started blocks any further input while the interstitial or scene fade runs.
        started = false;
        Data.winner = turnPlayer1 ? GamePlayer.player : GamePlayer.pc;

        if (!Storage.GetNoAds() && AdsManager.instance != null) {
            // An interstitial is tried only on iOS, macOS and Android. If ShowInterstitial returns
            // false, the fade runs instead. When it is shown, OnCloseInterstitial loads the scene
            // without a fade.
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer ||
                Application.platform == RuntimePlatform.Android) {
                if (!AdsManager.instance.ShowInterstitial(OnCloseInterstitial)) {
                    Initiate.Fade("GameoverScene", Data.color, Data.fadeMultiplier);
                }
            } else {
                Initiate.Fade("GameoverScene", Data.color, Data.fadeMultiplier);
            }
        } else {
            Initiate.Fade("GameoverScene", Data.color, Data.fadeMultiplier);
        }
    }

    void OnCloseInterstitial()
    {
        SceneManager.LoadScene("GameoverScene");
    }

    IEnumerator MovePC()
    {
        yield return new WaitForSeconds(1.0f);
        //ottiene il numero di pedine per ogni riga
        int[] counts = GetPearlsCount();

        Move move = PcAI.MovePC(mode, counts);

        StartCoroutine(RemovePearlsAt(move.row, move.count));
    }

    int[] GetPearlsCount()
    {
        // The index is the row number. Pearls whose row is 4 or more are skipped, and a row with
        // no pearls left stays 0.
        int[] result = new int[4]; //4 rows
        foreach (Button pearl in pearls) {
            // Counts only pearls still on the board and not taken.
            if (pearl.IsActive() && pearl.IsInteractable()) {
                PearlCtrl ctrl = pearl.GetComponent<PearlCtrl>();
                if (ctrl && ctrl.row < result.Length) {
                    ++result[ctrl.row];
                }
            }
        }
        return result;
    }

    IEnumerator RemovePearlsAt(int row, int count)
    {
        int removed = 0;
        // Visiting pearls in shuffled order varies which pearls of the row the PC takes.
        int[] arr = Enumerable.Range(0, pearls.Length).ToArray();
        Shuffle(arr);
        foreach (int i in arr) {
            Button pearl = pearls[i];
            if (pearl.IsInteractable()) {
                PearlCtrl ctrl = pearl.GetComponent<PearlCtrl>();
                if (ctrl && ctrl.row == row) {
                    pearl.interactable = false;
                    ++removed;
                    // Waits 0.5 s between pearls so each removal is visible.
                    yield return new WaitForSeconds(0.5f);
                    // On the PC's turn CanAction is false, so EndTurn returns without effect; the
                    // break leads to CloseTurn below, which closes the turn.
                    if (IsGameOver() || removed == count) {
                        EndTurn();
                        break;
                    }
                }
            }
        }

        CloseTurn();
    }

    /// <summary>
    /// Shuffles in place, swapping each element with an index up to its own chosen by
    /// Random.Range(0, i + 1), whose upper bound is exclusive.
    /// </summary>
    public static void Shuffle(int[] a)
    {
        for (int i = a.Length - 1; i > 0; --i) {
            int j = Random.Range(0, i + 1);
            int tmp = a[i];
            a[i] = a[j];
            a[j] = tmp;
        }
    }

    public void ClickEndTurn()
    {
        if (CanEndTurn()) {
            EndTurn();
        }
    }

    public void ClickHome()
    {
        PlayAudioButton();
        Initiate.Fade("MainScene", Data.color, Data.fadeMultiplier);
    }

    void ShowPanel(GameObject panel)
    {
        panel.SetActive(true);

        // The ScaleIn animation plays only when the panel has an Inner child with an Animation.
        // Otherwise the panel just appears.
        Transform inner = panel.transform.Find("Inner");
        if (inner != null) {
            Animation animation = inner.GetComponent<Animation>();
            if (animation != null) {
                animation.Play("ScaleIn");
            }
        }
    }

    void HidePanel(GameObject panel)
    {
        StartCoroutine(HidePanelRoutine(panel));
    }

    IEnumerator HidePanelRoutine(GameObject panel)
    {
        // Waits one frame before hiding.
        yield return null;

        Transform inner = panel.transform.Find("Inner");
        if (inner != null) {
            Animation animation = inner.GetComponent<Animation>();
            if (animation != null) {
                // PlayQueued starts ScaleOut after any clip still playing, such as ScaleIn.
                // Without Inner or an Animation, the panel deactivates after that single frame.
                AnimationState state = animation.PlayQueued("ScaleOut");
                yield return new WaitForSeconds(state.length);
            }
        }

        panel.SetActive(false);
    }

    public void PlayAudioButton()
    {
        if (AudioManager.instance != null) {
            AudioManager.instance.PlayOneShot(audioButton);
        }
    }
}
