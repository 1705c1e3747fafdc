/*
 * Runs the ending sequence: discovering the fish fades out all music loops, shows a dialog and
 * then enables the flusher, and flushing disables it, toggles the water and goldfish, shows a
 * final dialog and replaces this scene with the Ending scene. DiscoverFish must come first, since
 * the flusher starts disabled.
 */
using System.Collections;
using UnityEngine;
using RenreVel;

public class DeadFish : FSM {
    [SerializeField] private Interactable flusherInteractable;
    [SerializeField] private ToggleTransform goldfish;
    [SerializeField] private ToggleTransform water;

    //sounds
    [SerializeField] private AudioClip endingMusic;

    protected override IEnumerator InitStart(){
        flusherInteractable.Disable();
        yield break;
    }
    protected override void InitUpdate(){
        
    }
    private IEnumerator TransitionMusic(){
        SoundManager.StopAllLoops(3);
        yield return new WaitForSeconds(4.0f);
        SoundManager.PlayLoop(endingMusic, 0.5f, 1.0f);
    }
    public void DiscoverFish(){
        Go(OpenToiletStart, OpenToiletUpdate);
    }
    private IEnumerator OpenToiletStart(){
        // Started without waiting, so the music fade runs alongside the dialog.
        StartCoroutine(TransitionMusic());
        yield return new WaitForSeconds(0.5f);

        yield return StartCoroutine(DialogScript.WaitDisplayFindFish(this));
        flusherInteractable.Enable();
    }
    private void OpenToiletUpdate(){
        
    }
    public void FlushFish(){
        Go(FlushFishStart, FlushFishUpdate);
    }
    private IEnumerator WaterFlush(){
        water.Toggle();
        // The water holds for its move time plus 1.5 seconds before toggling back.
        yield return new WaitForSeconds(water.moveTime + 1.5f);
        water.Toggle();
    }

    private IEnumerator FlushFishStart(){
        flusherInteractable.Disable();
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(WaterFlush());
        goldfish.Toggle();
        yield return StartCoroutine(DialogScript.WaitDisplayFlushFish(this));
        yield return new WaitForSeconds(0.3f);
        // Ending is loaded additively before this scene is unloaded, so the unload waits until
        // that load finishes.
        yield return SceneLoadManager.WaitLoadSceneAdditive("Ending", 10.0f, false);
        SceneLoadManager.UnloadScene(gameObject.scene.name);
    }
    private void FlushFishUpdate(){
        
    }
}
