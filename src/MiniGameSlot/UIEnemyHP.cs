/*
 * Enemy hit-point gauge that adds nothing to UIGauge except an empty constructor.
 */
using UnityEngine;
using TMPro;

namespace MiniGameSlot
{
    public class UIEnemyHP : UIGauge
    {

        public UIEnemyHP()
        {

        }
    }


}
