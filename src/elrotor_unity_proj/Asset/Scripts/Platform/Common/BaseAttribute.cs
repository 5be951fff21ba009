/*
 * Keeps a sparse map of double attribute values, read as DefaultValue when absent, and supports
 * elementwise add, subtract and scale across every AttributeType value. The indexer dispatches an
 * AttributeChange event carrying the attribute, while the bulk operations dispatch one event with
 * no data unless dispatch is false. The +, - and * operators build a fresh instance through Add,
 * Subtract and Multiply with dispatch off, leaving their operands unchanged.
 */
using System;
using System.Collections.Generic;

public class BaseAttributeEvent : CustomEvent
{
    public const string AttributeChange = "AttributeChange";
    public BaseAttributeEvent(string type, object data = null)
        : base(type, data)
    {}
}

public class BaseAttribute : EventDispatcher
{
    public const float attrDivisor = 10000f;
    public const float DefaultValue = 0f;

    protected Dictionary<AttributeType, double> mAttrs;
    public BaseAttribute()
    {
        mAttrs = new Dictionary<AttributeType, double>();
    }

    public double this[AttributeType attr]
    {
        get
        {
            if (mAttrs.ContainsKey(attr))
            {
                return mAttrs[attr];
            }
            else
                return DefaultValue;
        }
        set
        {
            // Changes of 0.001 or less to an existing entry are ignored and raise no event; e.g.
            // 5.0 to 5.0005 is dropped, 5.0 to 5.002 is stored.
            if (!mAttrs.ContainsKey(attr) || Math.Abs(mAttrs[attr] - value) > 0.001)
            {
                mAttrs[attr] = value;
                DispatchEvent(new BaseAttributeEvent(BaseAttributeEvent.AttributeChange, attr));
            }
        }
    }

    public double this[int index]
    {
        get
        {
            // The integer must be a defined AttributeType value; otherwise both get and set throw
            // InvalidOperationException.
            if (Enum.IsDefined(typeof(AttributeType), index))
            {
                return this[(AttributeType)index];
            }
            else
            {
                throw new InvalidOperationException();
            }
        }
        set
        {
            if (Enum.IsDefined(typeof(AttributeType), index))
            {
                this[(AttributeType)index] = value;
            }
            else
            {
                throw new InvalidOperationException();
            }
        }
    }

    public void Add(BaseAttribute ba, bool dispatch = true)
    {
        // Loops over every enum value rather than the stored keys, so afterwards every attribute
        // has an entry and values missing from ba add zero; writes go straight to mAttrs,
        // bypassing the indexer's threshold and per-attribute events.
        foreach (int key in Enum.GetValues(typeof(AttributeType)))
        {
            AttributeType attr = (AttributeType)key;
            if (!mAttrs.ContainsKey(attr))
            {
                mAttrs[attr] = DefaultValue;
            }
            mAttrs[attr] += ba[attr];
        }

        if (dispatch)
        {
            DispatchEvent(new BaseAttributeEvent(BaseAttributeEvent.AttributeChange));
        }
    }

    public void Subtract(BaseAttribute ba, bool dispatch = true)
    {
        foreach (int key in Enum.GetValues(typeof(AttributeType)))
        {
            AttributeType attr = (AttributeType)key;
            if (!mAttrs.ContainsKey(attr))
            {
                mAttrs[attr] = DefaultValue;
            }
            mAttrs[attr] -= ba[attr];
        }

        if (dispatch)
        {
            DispatchEvent(new BaseAttributeEvent(BaseAttributeEvent.AttributeChange));
        }
    }

    public void Multiply(float factor, bool dispatch = true)
    {
        foreach (int key in Enum.GetValues(typeof(AttributeType)))
        {
            AttributeType attr = (AttributeType)key;

            if (!mAttrs.ContainsKey(attr))
            {
                mAttrs[attr] = DefaultValue;
            }
            // E.g. a factor of 1.1 turns 200 into 220; attributes that were absent stay at zero.
            mAttrs[attr] *= factor;

        }

        if (dispatch)
        {
            DispatchEvent(new BaseAttributeEvent(BaseAttributeEvent.AttributeChange));
        }
    }
    public void Clear(bool dispatch = true)
    {
        // After clearing, every attribute reads as DefaultValue again.
        mAttrs.Clear();
        if (dispatch)
        {
            DispatchEvent(new BaseAttributeEvent(BaseAttributeEvent.AttributeChange));
        }
    }

    public BaseAttribute Clone()
    {
        BaseAttribute ret = new BaseAttribute();
        // Copies the values by adding them into an empty instance with dispatch off.
        ret.Add(this,false);

        return ret;
    }

    public static BaseAttribute operator +(BaseAttribute ba1, BaseAttribute ba2)
    {
        BaseAttribute sum = new BaseAttribute();
        sum.Add(ba1,false);
        sum.Add(ba2, false);

        return sum;
    }

    public static BaseAttribute operator -(BaseAttribute ba1, BaseAttribute ba2)
    {
        // The result is ba1 minus ba2 per attribute; e.g. 100 and 30 give 70.
        BaseAttribute sub = new BaseAttribute();
        sub.Add(ba1, false);
        sub.Subtract(ba2, false);

        return sub;
    }
    /// <summary>
    /// ba*factor
    /// </summary>
    /// <param name="factor">该属性增加的倍数。假如是10%的话，factor应该是1.1</param>
    public static BaseAttribute operator *(BaseAttribute ba1, float factor)
    {
        BaseAttribute newBa = new BaseAttribute();
        newBa.Add(ba1, false);
        newBa.Multiply(factor, false);
        return newBa;
    }
}
