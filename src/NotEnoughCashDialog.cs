/*
 * Draws a centered notice with one OK button while isShown is true; OnGUI must run from a caller's
 * OnGUI each frame, and Show turns it on. The rect and assets are fixed in the constructor and
 * sized through Utils from the 800x480 design.
 */
using UnityEngine;

/// <summary>
/// Centered notice that the cash does not cover a car's price; its OK hides it and raises
/// NoCash_Button_Ok_OnClick.
/// </summary>
public class NotEnoughCashDialog {

    public delegate void OnClickEvent();

    public event OnClickEvent NoCash_Button_Ok_OnClick;

    private GUISkin button_ok;
    private Texture2D dialog;

    public bool isShown;

    private Rect rect;

    public NotEnoughCashDialog()
    {
        dialog = (Texture2D)Resources.Load("Dialogs/Dialog_NotEnoughCash", typeof(Texture2D));

        button_ok = (GUISkin)Resources.Load("GUISkins/Game Play/Button_Ok", typeof(GUISkin));

        rect = new Rect(Screen.width / 2 - Utils.getX(dialog.width)/2,
                        Screen.height / 2 - Utils.getY(dialog.height)/2,
                        Utils.getX(dialog.width), Utils.getY(dialog.height));
    }

    public void Show()
    {
        isShown = true;
    }

    public void OnGUI()
    {
        if(isShown)
        {
            GUI.DrawTexture(rect, dialog);

            GUI.skin = button_ok;

            if(GUI.Button(new Rect(Utils.getX(335), Utils.getY(270),
                                    Utils.getX(button_ok.button.active.background.width),
                                    Utils.getY(button_ok.button.active.background.height)),
                                    string.Empty))
            {
                // isShown is cleared before the event is raised, so a handler that calls Show
                // again keeps the dialog up.
                isShown = false;
                NoCash_Button_Ok_OnClick();
            }
        }
    }

}
