/*
 * Yields true when any active BooleanBuff in the list has Value set; otherwise it yields false,
 * including for an empty list. The passed default has no effect on the result.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New BuffableBool", menuName = "Buffables/ BuffableBool")]
public class BuffableBool : Buffable<bool, BooleanBuff>
{
    protected override bool BuffedValue(bool defaultValue_)
    {
        foreach (var buff in applicableBuffs)
        {
            if (buff.active && buff.Value)
            {
                return true;
            }
        }
        return false;
    }
}
