/*
 * A ScriptableObject holding a default value and a list of buffs. Each subclass's BuffedValue
 * folds the buffs into a result. Get() applies them to the stored default, and Get(T) applies them
 * to a base the caller supplies.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public abstract class Buffable<T, S> : ScriptableObject
{
    [SerializeField]
    protected T defaultValue;

    protected abstract T BuffedValue(T defaultValue_);

    [SerializeField]
    protected List<S> applicableBuffs = new();

    public T DefaultValue { get => defaultValue; private set => defaultValue = value; }
    public T Get()
    {
        return BuffedValue(defaultValue);
    }
    public T Get(T defaultValue_)
    {
        return BuffedValue(defaultValue_);
    }
}
