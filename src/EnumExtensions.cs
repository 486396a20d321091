/*
 * Tests whether every bit set in flag is also set in self, after checking both are the same enum
 * type and reading them as unsigned 64-bit patterns.
 */
using System;

public static class EnumExtensions
{
    public static bool HasFlag(this Enum self, Enum flag)
    {
        if (self.GetType() != flag.GetType())
        {
            throw new ArgumentException("flag の型が、現在のインスタンスの型と異なっています。");
        }

        var isUInt64 = Type.GetTypeCode(self.GetType()) == TypeCode.UInt64;
        var instanceValue = isUInt64 ? Convert.ToUInt64(self) : unchecked((ulong)Convert.ToInt64(self));
        var flagValue = isUInt64 ? Convert.ToUInt64(flag) : unchecked((ulong)Convert.ToInt64(flag));

        // A zero flag always passes, because x & 0 equals 0.
        return (instanceValue & flagValue) == flagValue;
    }
}
