/*
 * A settings toggle that flips a recording preference between 1 and 0. Each flip updates the label
 * and indicator and saves the value under the "WillRecEveryplay" PlayerPrefs key. A tutorial end
 * can force it on unless the info panel was opened first.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class EveryplayRecordBtn : MonoBehaviour, IPointerClickHandler
{
    private string YesRec = "RecOn", NoRec = "RecOff";

    public QuitCanvasScript Panel;
    public Image RecordIndicator;
    public TextMeshProUGUI RecTxt;

    private int WillRecord;
    private bool InfoRec;

    public void OnPointerClick(PointerEventData eventData)
    {
        AudioManager.Instance.AudioTouch();
        // Toggling 1→0 or 0→1. Any value other than 1 becomes 1.
        if (WillRecord.Equals(1))
            WillRecord = 0;
        else
            WillRecord = 1;

        RecTxt.text = LangManager.instance.GetText(WillRecord.Equals(1) ? YesRec : NoRec);
        RecordIndicator.color = WillRecord.Equals(1) ? Color.white : Color.clear;
        PlayerPrefs.SetInt("WillRecEveryplay", WillRecord);
    }

    public void RecTutoEnd(bool b)
    {
        // A true result switches recording on only when MoreInfoRec was not the last action.
        // InfoRec is cleared either way, so it suppresses just one call.
        if (b && !InfoRec)
        {
            WillRecord = 1;
            RecTxt.text = LangManager.instance.GetText(YesRec);
            RecordIndicator.color = Color.white;
            PlayerPrefs.SetInt("WillRecEveryplay", 1);
        }

        InfoRec = false;
    }

    public void MoreInfoRec()
    {
        InfoRec = true;
        Panel.EveryplayInfo();
    }
}
