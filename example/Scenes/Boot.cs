// Scene 0, the boot scene: the BraviTia logo intro (it loads the tutorial or the menu when done), the
// DataControl object (which keeps itself and carries the SDK managers the first scene change reads), the
// AudioManager with its five sources (its mixer is a placeholder asset, as the engine gives unset ones).
using UnityEngine;
using UnityEngine.UI;

namespace Baikoh.Example
{
    static class Boot
    {
        public static void Build()
        {
            B.Cam();
            B.BackKey();

            // DataControl.Awake keeps this object; LangManager is added to it by DataControl.Start. The SDK
            // managers that are components share it (they set their instance in Awake/Start and do not keep
            // themselves): DataControl.OnLevelFinishedLoading reads them on the first scene change.
            // FirebaseManager and FirebaseFriendMatch are lazy singletons, made on first use.
            GameObject data = B.Go("DataControl");
            data.AddComponent<DataControl>();
            data.AddComponent<AppodealManager>();
            data.AddComponent<FacebookManager>();
            data.AddComponent<PurchaseManager>();
            Friends.InvitationBar(data.transform); // kept with it across scenes

            GameObject audio = B.Go("AudioManager");
            AudioManager am = audio.AddComponent<AudioManager>();
            am.Beat = audio.AddComponent<AudioSource>();
            am.Effect = audio.AddComponent<AudioSource>();
            am.Effect2 = audio.AddComponent<AudioSource>();
            am.Effect3 = audio.AddComponent<AudioSource>();
            am.Collision = audio.AddComponent<AudioSource>();

            BraviTiaIntro intro = B.Go("BraviTia").AddComponent<BraviTiaIntro>();
            intro.Logo = B.Go("Logo", intro.transform, 0f, 1.5f);
            intro.Logo.AddComponent<SpriteRenderer>();
            intro.Bomb = B.Go("Bomb", intro.transform, 0f, -0.5f);
            intro.Bomb.AddComponent<SpriteRenderer>();
            intro.Bomb.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            intro.Exp = B.Go("Exp", intro.transform, 0f, -0.5f, false);
            intro.Exp.AddComponent<SpriteRenderer>();
            intro.Letter = B.Go("Letter", intro.transform, 0f, -0.5f);
            intro.Letter.AddComponent<SpriteRenderer>();
            RectTransform canvas = B.Canvas();
            intro.FadePanel = B.Img("FadePanel", canvas).rectTransform;
            intro.FadePanel.GetComponent<Image>().color = Color.black;
        }
    }
}
