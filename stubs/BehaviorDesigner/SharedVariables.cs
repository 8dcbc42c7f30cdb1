// Stand-in for Behavior Designer's shared variables (BehaviorDesigner.Runtime): a named value a tree and its
// tasks share. Assigning a plain value to a Shared* makes a new, unshared variable holding it.
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    [Serializable]
    public abstract class SharedVariable
    {
        [SerializeField] string mName;
        [SerializeField] bool mIsShared;

        public string Name { get { return mName; } set { mName = value; } }
        public bool IsShared { get { return mIsShared; } set { mIsShared = value; } }

        public abstract object GetValue();
        public abstract void SetValue(object value);
        internal SharedVariable Copy() { return (SharedVariable)MemberwiseClone(); }
    }

    [Serializable]
    public abstract class SharedVariable<T> : SharedVariable
    {
        [SerializeField] T mValue;

        public T Value { get { return mValue; } set { mValue = value; } }

        public override object GetValue() { return mValue; }
        public override void SetValue(object value)
        {
            mValue = value == null ? default(T) : value is T t ? t : (T)Convert.ChangeType(value, typeof(T));
        }
        public override string ToString() { return mValue == null ? "null" : mValue.ToString(); }
    }

    [Serializable]
    public class SharedBool : SharedVariable<bool>
    {
        public static implicit operator SharedBool(bool value) { return new SharedBool { Value = value }; }
    }

    /// <summary>
    /// In Behavior Designer, SharedInt, SharedVector3 and SharedTransform also convert implicitly
    /// from a plain value. In this stub they have no such operator, unlike SharedBool and
    /// SharedFloat.
    /// </summary>
    [Serializable]
    public class SharedInt : SharedVariable<int>
    {
    }

    [Serializable]
    public class SharedFloat : SharedVariable<float>
    {
        public static implicit operator SharedFloat(float value) { return new SharedFloat { Value = value }; }
    }

    [Serializable]
    public class SharedVector3 : SharedVariable<Vector3>
    {
    }

    [Serializable]
    public class SharedTransform : SharedVariable<Transform>
    {
    }
}
