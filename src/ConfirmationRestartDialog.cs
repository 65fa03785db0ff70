/*
 * Draws a centred restart confirmation with Yes and No buttons through immediate mode GUI and
 * raises one of two events on click. Show and Hide only set isShown; the owner must subscribe to
 * both events and call OnGUI from its own OnGUI every frame.
 */
using UnityEngine;

public class ConfirmationRestartDialog {


    public delegate void OnClickEvent();

    public event OnClickEvent Restart_Button_Yes_OnClick;
    public event OnClickEvent Restart_Button_No_OnClick;

    private GUISkin button_yes;
    private GUISkin button_no;
    private Texture2D dialog;

    public bool isShown;

    private Rect rect;

    /// <summary>
    /// Loads the restart texture and shared Yes and No skins from Resources; the centred rect uses
    /// the screen size at construction and is not recomputed.
    /// </summary>
    public ConfirmationRestartDialog()
    {
        dialog = (Texture2D)Resources.Load("Dialogs/Dialog_Restart", typeof(Texture2D));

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
        // Depth is set on every call, whether or not the dialog is shown.
        GUI.depth = 1;
        
		if(isShown)
        {
            GUI.DrawTexture(rect, dialog);

            GUI.skin = button_yes;

            // Yes sits 245 scaled units from the left and No at 430, independent of rect; each
            // click fires its event immediately.
            if(GUI.Button(new Rect(Utils.getX(245), Utils.getY(270),
                                    Utils.getX(button_yes.button.active.background.width),
                                    Utils.getY(button_yes.button.active.background.height)),
                                    string.Empty))
            {
                Restart_Button_Yes_OnClick();
            }

            GUI.skin = button_no;

            if(GUI.Button(new Rect(Utils.getX(430), Utils.getY(270),
                                    Utils.getX(button_yes.button.active.background.width),
                                    Utils.getY(button_yes.button.active.background.height)),
                                    string.Empty))
            {
                Restart_Button_No_OnClick();
            }
        }
    }

}
