/*
 * Numbers each tag explicitly from 1, so the stored values stay fixed even if members are
 * reordered.
 */
using System;
using System.Linq.Expressions;
namespace SimpleJSON
{
    public enum JSONBinaryTag
    {
        Array = 1,
        Class = 2,
        Value = 3,
        IntValue = 4,
        DoubleValue = 5,
        BoolValue = 6,
        FloatValue = 7,
    }
}
