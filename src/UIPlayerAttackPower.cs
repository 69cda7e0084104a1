/*
 * Attack-power gauge whose value is the player's base attack plus the current bet index, with an
 * optional scale pulse when that value changes.
 */
using UnityEngine;
using SimpleFramework;


    public class UIPlayerAttackPower : UIGauge
    {

        public UIPlayerAttackPower()
        {

        }

        public void Invalidate(bool animateAnyChange = false)
        {
            LeanTween.cancel(GetComponent<RectTransform>());
            LeanTween.scale(GetComponent<RectTransform>(), Vector3.one, 0.2f);
            APIPlayerInfoReceive.Data player = APIController.Instance.GetAPI<APIPlayerInfoReceive>().data[0];
            float currentValue = _value;
            int basicAttack = player.attackPower;


            // For example, an attack of 10 and a maxBetIndex of 5 give a maximum of 14.
            maxValue = basicAttack + UIBetControls.Instance.betcontrols.maxBetIndex - 1;


            // A bet index of 0 or below leaves the value at the base attack; a bet index of 3 with
            // an attack of 10 gives 13.
            if (GameDataController.Instance.gameData.settings.betIndex > 0)
            {
                value = basicAttack + GameDataController.Instance.gameData.settings.betIndex;
            }
            else
            {
                value = basicAttack;
            }

            // The field is read before and after the assignment, so the pulse plays only for a
            // real change and only when the caller asks for it.
            if (_value != currentValue && animateAnyChange)
            {
                Animate();
            }
        }

        protected override void Animate()
        {

            LeanTween.value(this.gameObject, 1.05f, 1, 0.2f).setOnUpdate((float scale) =>
            {
                this.gameObject.transform.localScale = Vector3.one * scale;
            });
        }
    }
