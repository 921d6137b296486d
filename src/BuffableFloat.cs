/*
 * Combines active NumericBuffs with a float base. Multiplicative buffs scale the base, and
 * additive buffs are summed separately and added afterwards, so the order of the list does not
 * change the result.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New BuffableFloat", menuName = "Buffables/ BuffableFloat")]
public class BuffableFloat : Buffable<float, NumericBuff>
{
    protected override float BuffedValue(float defaultValue_)
    {
        float temp = defaultValue_;
        float buffedValue = 0f;

        foreach (var buff in applicableBuffs)
        {
            if (buff.active)
            {
                if (buff.BuffType == NumericBuff.NumericBuffType.Additive)
                {
                    buffedValue += buff.Value;
                }
                else
                {
                    temp *= buff.Value;
                }
            }
        }

        // Example: base 10, an active +2 additive and an active ×1.5 multiplicative give temp 15
        // and buffedValue 2, which returns 17. With no active buffs, the base is returned
        // unchanged.
        return buffedValue + temp;
    }
}
