/*
 * Secondary panels share one slot on GameManager. Showing a panel first hides whichever panel is
 * current. Hiding clears the slot only when this panel holds it, so another panel's entry is left
 * in place.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseErJiPanel : MonoBehaviour {
    public virtual void ShowPanel() {
        if (GameManager.gameManagerInsta.CurrentErJiPanel != null) {
            GameManager.gameManagerInsta.CurrentErJiPanel.HidePanel();
        }
        gameObject.SetActive(true);
        GameManager.gameManagerInsta.CurrentErJiPanel = this;
    }

    public virtual void HidePanel() {
        gameObject.SetActive(false);
        if (GameManager.gameManagerInsta.CurrentErJiPanel == this) {
            GameManager.gameManagerInsta.CurrentErJiPanel = null;
        }
    }

    public virtual void OnCloseButtonClick() {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        HidePanel();
    }
}
