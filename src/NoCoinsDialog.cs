/*
 * Shows a centered notice, with its texture and two button skins loaded from Resources once in the
 * constructor and sized from the 800x480 design by Utils. OnGUI must be called from a caller's own
 * OnGUI each frame and draws only while isShown is true. There is no Show, so a caller sets
 * isShown directly, and Hide clears it. A click on either button only raises its event, and the
 * dialog stays up until someone hides it.
 */
using UnityEngine;

/// <summary>
/// Centered notice that the player has no coins, offering to come back later or to get more coins.
/// </summary>
public class NoCoinsDialog {

    public delegate void OnClickEvent();

    public event OnClickEvent NoCoins_Button_Later_OnClick;
    public event OnClickEvent NoCoins_Button_Morecoins_OnClick;

    private GUISkin button_later;
    private GUISkin button_morecoins;
    private Texture2D dialog;

    public bool isShown;

    private Rect rect;

    public NoCoinsDialog()
    {
        dialog = (Texture2D)Resources.Load("Dialogs/Dialog_NoCoins", typeof(Texture2D));

        button_later = (GUISkin)Resources.Load("GUISkins/Game Play/Button_Later", typeof(GUISkin));
        button_morecoins = (GUISkin)Resources.Load("GUISkins/Game Play/Button_MoreCoins", typeof(GUISkin));

        // The position is fixed at construction: on a 1600x960 screen a 400-wide texture scales to
        // getX(400)=800, giving x=800-400=400, and later screen changes do not move it.
        rect = new Rect(Screen.width / 2 - Utils.getX(dialog.width)/2,
                        Screen.height / 2 - Utils.getY(dialog.height)/2,
                        Utils.getX(dialog.width), Utils.getY(dialog.height));
    }

    public void Hide()
    {
        isShown = false;
    }

    public void OnGUI()
    {
        if(isShown)
        {
            GUI.DrawTexture(rect, dialog);

            GUI.skin = button_later;

            if(GUI.Button(new Rect(Utils.getX(240), Utils.getY(270),
                                    Utils.getX(button_later.button.active.background.width),
                                    Utils.getY(button_later.button.active.background.height)),
                                    string.Empty))
            {
                NoCoins_Button_Later_OnClick();
            }

            GUI.skin = button_morecoins;

            if(GUI.Button(new Rect(Utils.getX(430), Utils.getY(270),
                                    Utils.getX(button_morecoins.button.active.background.width),
                                    Utils.getY(button_morecoins.button.active.background.height)),
                                    string.Empty))
            {
                NoCoins_Button_Morecoins_OnClick();
            }
        }
    }

}
