/*
 * Helpers for enums: detecting [Flags] types, building bit values, picking random members,
 * converting integers, and testing shared bits. The generic class builds the zero value and the
 * union of all defined values.
 */
using System.Collections.Generic;

public static class EnumUtility
{
    public static bool IsFlags(System.Type type)
    {
        if(type.IsEnum == false)
        {
            return false;
        }

        return type.GetCustomAttributes(typeof(System.FlagsAttribute), true).Length > 0;
    }

    public static int ToFlag(int index)
    {
        // Turns a bit index into its mask; for example, index 3 gives 8.
        return 1 << index;
    }

    public static T GetRandom<T>(bool used = false, params T[] values)
    {
        List<T> enumList;

        // With used true, the pick comes only from values. Otherwise it comes from every defined
        // member of T that is not in values. An empty result makes Random.Range(0, 0) return 0,
        // and indexing then throws.
        if(used)
        {
            enumList = new List<T>(values);
        }
        else
        {
            enumList = new List<T>();

            List<T> valueList = new List<T>(values);
            foreach (T value in System.Enum.GetValues(typeof(T)))
            {
                if(valueList.Contains(value) == false)
                {
                    enumList.Add(value);
                }                
            }
        }

        return enumList[UnityEngine.Random.Range(0, enumList.Count)];
    }

    public static T ToObject<T>(object value)
    {
        return (T)System.Enum.ToObject(typeof(T), value);
    }

    public static bool HasFlag(this System.Enum self, System.Enum value)
    {
        // True when the two values share any bit. For example, 5 and 4 give true, while any value
        // tested against 0 gives false.
        return (System.Convert.ToInt32(self) & System.Convert.ToInt32(value)) != 0;
    }
}

public static class EnumUtility<T>
{
    public static T Nothing
    {
        get
        {
            return EnumUtility.ToObject<T>(0);
        }
    }

    public static T Everything
    {
        get
        {
            int value = 0;

            foreach(T temp in System.Enum.GetValues(typeof(T)))
            {
                // Unboxing to int requires T's underlying type to be int, or the cast throws. For
                // members 1, 2 and 4 the result is 7.
                value |= (int)(object)temp;
            }

            return EnumUtility.ToObject<T>(value);
        }
    }
}
