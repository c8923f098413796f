/*
 * Passes at random: a Random.Range roll from 1 to face must equal num. With face 6 and num 3, each
 * check has a one-in-six chance. A num outside that range never passes.
 */
using UnityEngine;

namespace FSM
{
    public class DiceCondition : BaseCondition
    {
        public int face;
        public int num;

        public DiceCondition()
        {
            conditionType = ConditionType.Dice;
        }

        public override bool CheckCondition()
        {
            return num == Random.Range(1, face + 1);
        }
    }
}
