// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredInt.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt
    {
        private static readonly Random keys = new Random();

        private int key;
        private int hiddenValue;

        private ObscuredInt(int value)
        {
            key = keys.Next();
            hiddenValue = value ^ key;
        }

        private int Value { get { return hiddenValue ^ key; } }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.Value; }
        public override string ToString() { return Value.ToString(); }
    }
}
