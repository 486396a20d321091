// Stand-in for CodeStage Anti-Cheat Toolkit's Obscured types: the game names the namespace and uses none of them,
// so one plain value holder is all there is (no obfuscation).
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt
	{
		readonly int value;

		ObscuredInt(int value) { this.value = value; }

		public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
		public static implicit operator int(ObscuredInt value) { return value.value; }
		public override string ToString() { return value.ToString(); }
	}
}
