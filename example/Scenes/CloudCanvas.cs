// Resources "CloudCanvas": the cloud-save conflict panel (CloudSelect). A dark blocker, the popup (sliding in
// from below) with the two saves side by side, each with its date, tier and Baikoins and its choice button
// (CloudSelect.BtnSelected 1: this device's save, 2: the cloud's).
using UnityEditor.Events;
using UnityEngine;

namespace Baikoh.Example
{
    static partial class Prefabs
    {
        public static Object CloudCanvas()
        {
            RectTransform c = B.Canvas("CloudCanvas");
            CloudSelect s = c.gameObject.AddComponent<CloudSelect>();
            B.Img("BlackPanel", c).color = new Color(0f, 0f, 0f, 0.7f);
            s.Popup = B.Img("Popup", c, 0f, -2000f).rectTransform;
            B.Txt("Title", s.Popup, "C L O U D   S A V E", 0f, 600f);
            B.Txt("Desc", s.Popup, "Which progress do you want to keep?", 0f, 450f);
            Transform device = B.Ui("Device", s.Popup, -260f, 0f), cloud = B.Ui("Cloud", s.Popup, 260f, 0f);
            B.Txt("Label", device, "THIS DEVICE", 0f, 250f);
            B.Txt("Label", cloud, "CLOUD", 0f, 250f);
            s.DeviceDate = B.Txt("Date", device, "", 0f, 150f);
            s.CloudDate = B.Txt("Date", cloud, "", 0f, 150f);
            B.Txt("TierLabel", device, "TIER", 0f, 50f);
            B.Txt("TierLabel", cloud, "TIER", 0f, 50f);
            s.DeviceTier = B.Txt("Tier", device, "", 0f, 0f);
            s.CloudTier = B.Txt("Tier", cloud, "", 0f, 0f);
            B.Txt("CoinsLabel", device, "BAIKOINS", 0f, -100f);
            B.Txt("CoinsLabel", cloud, "BAIKOINS", 0f, -100f);
            s.DeviceCoins = B.Txt("Coins", device, "", 0f, -150f);
            s.CloudCoins = B.Txt("Coins", cloud, "", 0f, -150f);
            UnityEventTools.AddIntPersistentListener(B.Btn("DeviceBtn", device, "KEEP", null, 0f, -350f).onClick, s.BtnSelected, 1);
            UnityEventTools.AddIntPersistentListener(B.Btn("CloudBtn", cloud, "KEEP", null, 0f, -350f).onClick, s.BtnSelected, 2);
            return c.gameObject;
        }
    }
}
