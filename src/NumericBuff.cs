/*
 * A buff carrying a number and how it combines. BuffableFloat and BuffableInt add Additive values
 * after scaling the base by Multiplicative ones.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New NumericBuff", menuName = "Buffs/ NumericBuff")]
public class NumericBuff : Buff
{
    public enum NumericBuffType
    {
        Additive,
        Multiplicative
    }

    [SerializeField]
    private NumericBuffType buffType;

    [SerializeField]
    private float value;

    public NumericBuffType BuffType { get => buffType; private set => buffType = value; }
    public float Value { get => value; private set => this.value = value; }
}
