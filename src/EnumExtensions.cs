using System;

public static class EnumExtensions
{
    public static bool HasFlag(this Enum self, Enum flag)
    {
        if (self.GetType() != flag.GetType())
        {
            throw new ArgumentException("flag の型が、現在のインスタンスの型と異なっています。");
        }

        var instanceValue = Convert.ToUInt64(self);
        var flagValue = Convert.ToUInt64(flag);

        return (instanceValue & flagValue) == flagValue;
    }
}
