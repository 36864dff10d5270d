/*
 * Holds shared card-game constants, a cached name-to-value lookup for any enum, and a helper that
 * prints card numbers.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class fcE_DATA_CONST
{
    public const int MAX_HAND_CARD_COUNT = 7;
    public const int MAX_BANK_CARD_COUNT = 1;
    public const int STRAIGHT_CARD_COUNT = 5;
    public const int CARD_NUMBER_A = 14;
    public const int PULL_SKILL_COUNT = 5;
}

public static class fcDataEnumType<Type>
{
    static readonly Dictionary<int, Type> _type_list;
    static Type _first_type;

    static fcDataEnumType()
    {
        _type_list = new Dictionary<int, Type>();

        var values = Enum.GetValues(typeof(Type));
        bool first = false;
        foreach (Type type in values)
        {
            if (first == false)
            {
                _first_type = type;
                first = true;
            }
            // Entries are keyed by the name's hash code, so names with equal hashes keep only the
            // last member.
            _type_list[type.ToString().GetHashCode()] = type;
        }
    }

    public static Type Convert(string value, bool error = true)
    {
        int key = value.GetHashCode();

        Type type = _first_type;
        // An unknown name falls back to the first member Enum.GetValues returned instead of
        // raising an error.
        if (_type_list.TryGetValue(key, out type) == false)
        {
            return _first_type;
        }
        return type;
    }
}

public static class fcDataType
{
    public static string GetNumberString(int number)
    {
        // 11 to 14 print as J, Q, K and A, and any other number prints as its digits, so 14
        // matches CARD_NUMBER_A.
        switch(number)
        {
            case 11:
                return "J";
            case 12:
                return "Q";
            case 13:
                return "K";
            case 14:
                return "A";
        }

        return number.ToString();
    }
}
