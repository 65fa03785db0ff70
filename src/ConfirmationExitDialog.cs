/*
 * Draws a centred exit confirmation with Yes and No buttons through immediate mode GUI and reports
 * clicks through two events. The owner flips isShown with Show or Hide, subscribes to both events,
 * and calls OnGUI from its own OnGUI each frame.
 */
using UnityEngine;

public class ConfirmationExitDialog {

    public delegate void OnClickEvent();

    public event OnClickEvent Exit_Button_Yes_OnClick;
    public event OnClickEvent Exit_Button_No_OnClick;

    private GUISkin button_yes;
    private GUISkin button_no;
    private Texture2D dialog;

    public bool isShown;

    private Rect rect;

    /// <summary>
    /// Loads the dialog texture and button skins from Resources and centres rect on the screen size
    /// once, at construction.
    /// </summary>
    public ConfirmationExitDialog()
    {
        dialog = (Texture2D)Resources.Load("Dialogs/Dialog_Exit", typeof(Texture2D));

        button_yes = (GUISkin)Resources.Load("GUISkins/Game Play/Button_Yes", typeof(GUISkin));
        button_no = (GUISkin)Resources.Load("GUISkins/Game Play/Button_No", typeof(GUISkin));

        rect = new Rect(Screen.width / 2 - Utils.getX(dialog.width)/2,
                        Screen.height / 2 - Utils.getY(dialog.height)/2,
                        Utils.getX(dialog.width), Utils.getY(dialog.height));
    }

    public void Show()
    {
        isShown = true;
    }

    public void Hide()
    {
        isShown = false;
    }
    public void OnGUI()
    {
        // Depth is set on every call, even while hidden.
        GUI.depth = 1;
        
		if(isShown)
        {
            GUI.DrawTexture(rect, dialog);

            GUI.skin = button_yes;

            // Buttons sit at fixed scaled positions, not relative to rect; a click raises its
            // event during this OnGUI call.
            if(GUI.Button(new Rect(Utils.getX(240), Utils.getY(270),
                                    Utils.getX(button_yes.button.active.background.width),
                                    Utils.getY(button_yes.button.active.background.height)),
                                    string.Empty))
            {
                Exit_Button_Yes_OnClick();
            }

            GUI.skin = button_no;

            if(GUI.Button(new Rect(Utils.getX(430), Utils.getY(270),
                                    Utils.getX(button_yes.button.active.background.width),
                                    Utils.getY(button_yes.button.active.background.height)),
                                    string.Empty))
            {
                Exit_Button_No_OnClick();
            }

        }
    }

}
