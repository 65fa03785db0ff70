/*
 * Draws a centered notice with one OK button while isShown is true, from a caller's OnGUI each
 * frame; there is no Show or Hide, so the caller sets isShown directly.
 */
using UnityEngine;

/// <summary>
/// Centered notice that the coins do not cover a car's price; its OK hides it.
/// </summary>
public class NotEnoughCoinsDialog {

    private GUISkin button_ok;
    private Texture2D dialog;

    public bool isShown;

    private Rect rect;

    public NotEnoughCoinsDialog()
    {
        dialog = (Texture2D)Resources.Load("Dialogs/Dialog_NotEnoughCoins", typeof(Texture2D));

        button_ok = (GUISkin)Resources.Load("GUISkins/Game Play/Button_Ok", typeof(GUISkin));

        rect = new Rect(Screen.width / 2 - Utils.getX(dialog.width)/2,
                        Screen.height / 2 - Utils.getY(dialog.height)/2,
                        Utils.getX(dialog.width), Utils.getY(dialog.height));
    }

    public void OnGUI()
    {
        if(isShown)
        {
            GUI.DrawTexture(rect, dialog);

            GUI.skin = button_ok;

            // Same design spot as the cash notice's OK, x 335 y 270, sized by the skin's active
            // background texture.
            if(GUI.Button(new Rect(Utils.getX(335), Utils.getY(270),
                                    Utils.getX(button_ok.button.active.background.width),
                                    Utils.getY(button_ok.button.active.background.height)),
                                    string.Empty))
            {
                // OK only hides the dialog; no event lets the caller react to the click.
                isShown = false;
            }
        }
    }

}
