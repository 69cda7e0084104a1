/*
 * Level gauge that shows experience progress toward the next level, filled from the loaded player
 * info data.
 */
using UnityEngine;
using SimpleFramework;
using TMPro;

    public class UIPlayerLevel : UIGauge
    {

        public UIPlayerLevel()
        {

        }

        Coroutine gotoValueCoroutine;
        public TextMeshProUGUI label;
        int lvl = 1;


        public void Invalidate()
        {
            APIPlayerInfoReceive.Data player = APIController.Instance.GetAPI<APIPlayerInfoReceive>().data[0];
            lvl = player.level;

            // Stopping the previous GotoValue keeps two fills from running at the same time.
            if (gotoValueCoroutine != null) StopCoroutine(gotoValueCoroutine);

            maxValue = player.scoreNextLevel;
            // Progress is the experience already earned: with 1000 needed and 250 remaining, the
            // gauge moves to 750 of 1000.
            float newv = maxValue - player.scoreNextLevelRemain;
            gotoValueCoroutine = StartCoroutine(GotoValue(newv, false, 0.5f));

            label.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("Label.Level"), player.level);

            // The text shows the experience still remaining, not the progress made.
            SetText(string.Format("{0} <size=35>EXP</size>", player.scoreNextLevelRemain));
        }

        protected override void SetText(string value)
        {
            valueTextfield.text = value;
        }
    }
