/*
 * Drives a bottom bar with left and right buttons and a center message. Callers give each button a
 * label and a callback, and the click handlers run the stored callback only while that side is
 * enabled. A null callback or a Disable call hides the button, clears its label and swaps in an
 * empty callback, so a stray click never invokes null.
 */
using UnityEngine;
using UnityEngine.UI;

public class BottomBar : MonoBehaviour {
    public Button leftButton;
    public Button rightButton;
    public Text leftLabel;
    public Text rightLabel;
    public Text centerLabel;

    bool leftEnable;
    bool rightEnable;

    BottomBarDelegate leftDelegate;
    BottomBarDelegate rightDelegate;



    /// <summary>
    /// Only the CanvasGroup alpha changes; the enable flags and callbacks stay as they are, so
    /// hidden buttons keep their state.
    /// </summary>
    public void SetVisible(bool visible) {
        if (visible) {
            GetComponent<CanvasGroup>().alpha = 1;
        }
        else {
            GetComponent<CanvasGroup>().alpha = 0;
        }
    }

    public void EnableLeft(string text, BottomBarDelegate leftDelegate) {
        // A null delegate turns this side off rather than storing null.
        if (leftDelegate != null) {
            this.leftDelegate = leftDelegate;
            leftLabel.text = text;
            leftButton.gameObject.SetActive(true);
            leftEnable = true;
        }
        else {
            DisableLeft();    
        }

    }

    public void DisableLeft() {
        // A no-op delegate keeps leftDelegate non-null after disabling.
        leftDelegate = new BottomBarDelegate(DoNothinkg);
        leftLabel.text = string.Empty;
        leftButton.gameObject.SetActive(false);
        leftEnable = false;
    }

    public void EnableRight(string text, BottomBarDelegate rightDelegate) {
        if (rightDelegate != null) {
            this.rightDelegate = rightDelegate;
            rightLabel.text = text;
            rightButton.gameObject.SetActive(true);
            rightEnable = true;
        }
        else {
            DisableRight();
        }
    }

    public void DisableRight() {
        rightDelegate = new BottomBarDelegate(DoNothinkg);
        rightLabel.text = string.Empty;
        rightButton.gameObject.SetActive(false);
        rightEnable = false;
    }

    /// <summary>
    /// Each side is handled on its own, so a null delegate disables only that side.
    /// </summary>
    public void Enable(string leftText, BottomBarDelegate leftDelegate, string rightText, BottomBarDelegate rightDelegate) {
        this.EnableLeft(leftText, leftDelegate);
        this.EnableRight(rightText, rightDelegate);
    }

    public void Disable() {
        DisableLeft();
        DisableRight();
        // Also clears the center text, so the bar is fully reset.
        WriteMessage(string.Empty);
    }

    void DoNothinkg() {

    }

    public void LeftClick() {
        if (!leftEnable)
            return;
        leftDelegate();
    }

    public void RightClick() {
        if (!rightEnable)
            return;
        rightDelegate();
    }

    public void WriteMessage(string message) {
        centerLabel.text = message;
    }

    public bool isRightEnabled() {
        return rightEnable;
    }

    public bool isLeftEnabled() {
        return leftEnable;
    }


}
