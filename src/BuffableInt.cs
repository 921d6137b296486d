/*
 * Integer version of the same rule: multiplicative buffs scale the base, then additive buffs are
 * added, all computed in float.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New BuffableInt", menuName = "Buffables/ BuffableInt")]
public class BuffableInt : Buffable<int, NumericBuff>
{
    protected override int BuffedValue(int defaultValue_)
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

        // The cast truncates toward zero. Example: base 3 with ×1.5 gives 4.5, which returns 4; a
        // result of -4.5 would return -4.
        return (int)(buffedValue + temp);
    }
}
