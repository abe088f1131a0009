/*
 * Runs the scoop minigame as a singleton. brickList holds the tiles in slot order, with slot i at
 * firstElemPosition.x + deltaX·i, and buttons[i] swaps slots i and i+1. After a swap, or when a
 * tile calls in, EndCheck tests whether the leading slots hold targetList's tiles in order, all in
 * slot 0's color. Each color counts once: it lights its lamp and reshuffles the board. The third
 * color ends the game by setting loc10_mg_win and returning to Loc_10.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ScoopMGController : BaseMGController
{
    public static ScoopMGController Instance { get; private set; }

    /// <summary>
    /// Maps each BrickState to whether that color has been solved; Awake starts all three as false.
    /// </summary>
    Hashtable endResult = new Hashtable();

    [SerializeField]
    List<ScoopMGBrick> brickList;
    [SerializeField]
    List<ScoopMGBrick> targetList;

    [SerializeField]
    float deltaX;

    /// <summary>
    /// Slot 0's position, taken in Start before any move; every slot position is derived from it.
    /// </summary>
    private Vector3 firstElemPosition;

    [SerializeField]
    List<Button> buttons;

    [SerializeField]
    List<GameObject> lights;

    public event System.Action OnEndMG = () => {

    };
    void Awake()
    {
        // A second controller destroys itself and leaves Instance pointing at the first.
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        endResult.Add(ScoopMGBrick.BrickState.Red, false);
        endResult.Add(ScoopMGBrick.BrickState.Green, false); 
        endResult.Add(ScoopMGBrick.BrickState.Violet, false);
 
    }

    public override void EndMG()
    {
        OnEndMG();
            GamepointManager.Instance.Check("loc10_mg_win");
            UIController.Instance.UIMGController.MinigameExit();
            // The scene change and the EventSystem reset wait 0.5 s after the minigame exit.
            AddTimer(0.5f, () =>
            {
                UIController.Instance.GoTo("Loc_10");
                EventSystem.current = UIController.Instance.EventSystem;
            });
    }

    public override void StartMG()
    {

    }

    void Start()
    {
        firstElemPosition = brickList[0].transform.position;
        UIController.Instance.ScreenFader.FadeOut(null);
        StartMG();
    }

    public void Shuffle(List<ScoopMGBrick> list)
    {
        AudioManager.Instance.CreateSoundAudioSource("audio/MG_Scoop_Control_win");
        // Fisher–Yates shuffle. For 3 tiles, n=2 swaps slot 2 with a random slot from 0 to 2, then
        // n=1 swaps slot 1 with slot 0 or 1.
        System.Random rng = new System.Random();
        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = rng.Next(n + 1);
            ScoopMGBrick value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
        foreach (var item in list)
        {
            // After shuffling, IndexOf gives each tile's final slot, and rng.Next(3) gives each
            // tile a random color value from 0 to 2.
            item.SetPosAndState(new Vector3(firstElemPosition.x + deltaX * list.IndexOf(item), firstElemPosition.y, firstElemPosition.z), (ScoopMGBrick.BrickState)rng.Next(3));
        }
    }

    public void ButtonHandler(Button button)
    {
        AudioManager.Instance.CreateSoundAudioSource("audio/MG_Scoop_Control_swipe");
        // Example with buttons[1] and deltaX=100: the slot 1 tile tweens to x0+200 and the slot 2
        // tile to x0+100. The list entries are then swapped to match, and colors are kept.
        brickList[buttons.IndexOf(button)].SetPosAndState(new Vector3(firstElemPosition.x + (deltaX * (buttons.IndexOf(button) + 1)), firstElemPosition.y, firstElemPosition.z), brickList[buttons.IndexOf(button)].CurrentState);
        brickList[buttons.IndexOf(button) + 1].SetPosAndState(new Vector3(firstElemPosition.x + (deltaX * (buttons.IndexOf(button))), firstElemPosition.y, firstElemPosition.z), brickList[buttons.IndexOf(button) + 1].CurrentState);
        ScoopMGBrick buf = brickList[buttons.IndexOf(button)];
        brickList[buttons.IndexOf(button)] = brickList[buttons.IndexOf(button) + 1];
        brickList[buttons.IndexOf(button) + 1] = buf;

        EndCheck();
    }

    public void EndCheck()
    {
        // The color under test comes from slot 0. An already solved color returns early, so it
        // never counts or reshuffles twice.
        ScoopMGBrick.BrickState curStateCheck = brickList[0].CurrentState;

        if ((bool)endResult[curStateCheck])
        {
            return;
        }

        // Passes only if slots 0 to targetList.Count-1 hold exactly targetList's tiles in order
        // and each of them has that color.
        for (int i = 0; i < targetList.Count; i++)
        {
            if (brickList[i] != targetList[i] || brickList[i].CurrentState != curStateCheck)
            {
                return;
            }
        }
        endResult[curStateCheck] = true;
        // Any color still unsolved means a reshuffle; only when all three are true does the game
        // finish.
        foreach (var item in endResult.Values)
        {
            if (!((bool)item))
            {
				StartCoroutine(WaitForShuffle(false, curStateCheck));
				AudioManager.Instance.CreateSoundAudioSource("audio/MG_Scoop_Control_win");
                return;
            }
        }
		StartCoroutine(WaitForShuffle(true, curStateCheck));
		AudioManager.Instance.CreateSoundAudioSource("audio/MG_Scoop_Control_win");

	}

    /// <summary>
    /// isFinished true means the game is finished. Otherwise the board is reshuffled once the lamp has
    /// shown.
    /// </summary>
    IEnumerator WaitForShuffle(bool isFinished, ScoopMGBrick.BrickState curStateCheck)
    {
        yield return new WaitForSeconds(0.5f);
        // lights is indexed by the state value, in Red, Green, Violet order.
        lights[(int)(curStateCheck)].SetActive(true);
        yield return new WaitForSeconds(1);
        if (!isFinished)
        {
            Shuffle(brickList);
        }
        else
        {
            EndMG();
        }
    }

    private void SetRunesActive(bool flag)
    {
    }

}
