// Stand-in for the game's big number type (Numerics.BigInteger), handing on to
// System.Numerics.BigInteger.
namespace Numerics
{
    public struct BigInteger : System.IComparable<BigInteger>
    {
        readonly System.Numerics.BigInteger value;

        BigInteger(System.Numerics.BigInteger value) { this.value = value; }
        public BigInteger(long value) { this.value = value; }
        public BigInteger(string value) { this.value = System.Numerics.BigInteger.Parse(value); }

        public static implicit operator BigInteger(int v) { return new BigInteger(v); }
        public static implicit operator BigInteger(long v) { return new BigInteger(v); }
        public static implicit operator BigInteger(ulong v) { return new BigInteger((System.Numerics.BigInteger)v); }

        public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a.value + b.value); }
        public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(a.value - b.value); }
        public static BigInteger operator *(BigInteger a, BigInteger b) { return new BigInteger(a.value * b.value); }
        public static BigInteger operator /(BigInteger a, BigInteger b) { return new BigInteger(a.value / b.value); }
        public static BigInteger operator -(BigInteger a) { return new BigInteger(-a.value); }

        public static bool operator <(BigInteger a, BigInteger b) { return a.value < b.value; }
        public static bool operator >(BigInteger a, BigInteger b) { return a.value > b.value; }
        public static bool operator <=(BigInteger a, BigInteger b) { return a.value <= b.value; }
        public static bool operator >=(BigInteger a, BigInteger b) { return a.value >= b.value; }
        public static bool operator ==(BigInteger a, BigInteger b) { return a.value == b.value; }
        public static bool operator !=(BigInteger a, BigInteger b) { return a.value != b.value; }

        public int CompareTo(BigInteger other) { return value.CompareTo(other.value); }
        public override bool Equals(object obj) { return obj is BigInteger b && b.value == value; }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value.ToString(); }
    }
}
