/*
 * Shows one dialog line at a time through a single static instance: the text is stored, the box
 * appears, characters reveal at 30 per second, and key presses first reveal the full text and then
 * close it back to Disabled. Requests made while a dialog is active are ignored. IsInactive also
 * waits half a second after closing, so the key press that closed a dialog is not read again by
 * code gated on it.
 */
using System.Collections;
using RenreVel;
using UnityEngine;
using UnityEngine.UI;

public class DialogManager : FSM {
    private const float WAIT_BEFORE_TEXT_LINE = 0.25f;
    private const float CHARACTERS_PER_SECOND = 30;

    public Canvas canvas;
    public Text nameText;
    public Text dialogText;
    public GameObject instructions;

    private string desiredDisplayText;
    private string desiredNameText;
    private static DialogManager instance;

    /// <summary>
    /// Coroutine form of DisplayText that finishes when the dialog returns to Disabled, or at once
    /// if another dialog was already showing.
    /// </summary>
    public static IEnumerator WaitDisplayText(string nameText, string dialogText){
        yield return null;
        if(instance.GetStateStart() == instance.DisabledStart){
            instance.desiredNameText = nameText;
            instance.desiredDisplayText = dialogText;
            instance.Go(instance.DialogAppearStart, instance.DialogAppearUpdate);
            yield return null;
            while(instance.GetStateStart() != instance.DisabledStart){
                yield return null;
            }
        }
    }
    public static void DisplayText(string nameText, string dialogText){
        if(instance.GetStateStart() == instance.DisabledStart){
            instance.desiredNameText = nameText;
            instance.desiredDisplayText = dialogText;
            instance.Go(instance.DialogAppearStart, instance.DialogAppearUpdate);
        }
    }
    public static bool IsInactive(){
        // True only once the dialog has sat in Disabled for more than half a second.
        return (instance.GetStateStart() == instance.DisabledStart && instance.timeInState > 0.5f);
    }
    private bool KeyDown(){
        // While paused no key counts, so dialog cannot advance.
        if(PauseScreen.IsActive()) return false;
        return Input.GetKeyDown(KeyCode.Mouse0) || Input.GetKeyDown(KeyCode.Backspace) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Escape);
    }
    protected void Awake(){
        instance = this;
        canvas.enabled = false;
    }
    protected override IEnumerator InitStart(){
        Go(DisabledStart, DisabledUpdate);
        yield break;
    }
    protected override void InitUpdate(){
        
    }
    private IEnumerator DisabledStart(){
        yield return null;
        yield return null;
        canvas.enabled = false;
        nameText.text = "";
        dialogText.text = "";
        desiredDisplayText = "";
        desiredNameText = "";
        instructions.SetActive(false);
    }
    private void DisabledUpdate(){

    }
    private IEnumerator DialogAppearStart(){
        canvas.enabled = true;
        nameText.text = desiredNameText;
        dialogText.text = "";
        instructions.SetActive(false);
        yield return new WaitForSeconds(WAIT_BEFORE_TEXT_LINE);
        Go(DisplayingStart, DisplayingUpdate);
    }
    private void DialogAppearUpdate(){

    }
    private IEnumerator DisplayingStart(){
        canvas.enabled = true;
        dialogText.text = "";
        yield break;
    }
    private void DisplayingUpdate(){
        // E.g. after 0.5 seconds 15 characters show; the rest stays in the string inside a fully
        // transparent color tag, so the visible text already has its final layout.
        int numCharacters = Mathf.Min(Mathf.FloorToInt(timeInState * CHARACTERS_PER_SECOND), desiredDisplayText.Length);
        if(numCharacters >= desiredDisplayText.Length){
            Go(DisplayIdleStart, DisplayIdleUpdate);
            return;
        }
        else{
            dialogText.text = desiredDisplayText.Substring(0,numCharacters) + "<color=#00000000>" + desiredDisplayText.Substring(numCharacters,desiredDisplayText.Length-numCharacters) + "</color>";
            // Presses in the first 0.1 seconds of the state are ignored.
            if(KeyDown() && timeInState > 0.1f){
                Go(DisplayIdleStart, DisplayIdleUpdate);
                return;
            }
        }
    }
    private IEnumerator DisplayIdleStart(){
        dialogText.text = desiredDisplayText;
        // The continue prompt appears after five seconds, though a key press closes the dialog any
        // time after 0.1 seconds.
        yield return new WaitForSeconds(5.0f);
        instructions.SetActive(true);
    }
    private void DisplayIdleUpdate(){
        if(KeyDown() && timeInState > 0.1f){
            Go(DisabledStart, DisabledUpdate);
            return;
        }
    }
}
