/*
 * Keeps numbers in memory shifted by a random offset, so the raw stored field differs from the
 * value the game reads. Each read subtracts the offset again, and the arithmetic operators decode
 * both operands and build a new struct with a fresh offset.
 */
using System;
using UnityEngine;

public class EncryptedVariables
{
    public struct SafeFloat
    {
        private float offset;
        // Kept as a double so that adding and taking off the offset gives the stored float back.
        private double value;

        public SafeFloat(float value = 0)
        {
            // With integer arguments Range returns a whole number from -1000 to 999. For an input
            // of 2.5 and an offset of 300, the double holds 302.5 and GetValue returns 2.5.
            this.offset =  UnityEngine.Random.Range(-1000, 1000);
            this.value = (double)value + this.offset;
        }

        public float GetValue()
        {
            return (float)(this.value - this.offset);
        }

        public void Dispose()
        {
            // Once both fields are zero, GetValue returns 0, the same as for a default struct.
            this.offset = 0;
            this.value = 0;
        }

        public override string ToString()
        {
            return this.GetValue().ToString();
        }

        public static EncryptedVariables.SafeFloat operator +(EncryptedVariables.SafeFloat f1,EncryptedVariables.SafeFloat f2)
        {
            return new EncryptedVariables.SafeFloat(f1.GetValue() + f2.GetValue());
        }
    }

    public struct SafeInt
    {
        private int offset;
        private int value;

        public SafeInt(int value = 0)
        {
            // Each call builds its own generator, and Next(-1000, 1000) gives -1000 to 999. In the
            // default unchecked context a sum that wraps past the int limits wraps back on
            // subtraction, so GetValue still returns the input.
            System.Random rnd = new System.Random();
            this.offset = rnd.Next(-1000,1000);
            this.value = value + this.offset;
        }

        public int GetValue()
        {
            return this.value - this.offset;
        }

        public void Dispose()
        {
            this.offset = 0;
            this.value = 0;
        }

        public override string ToString()
        {
            return this.GetValue().ToString();
        }

        public static EncryptedVariables.SafeInt operator +(EncryptedVariables.SafeInt i1,EncryptedVariables.SafeInt i2)
        {
            return new EncryptedVariables.SafeInt(i1.GetValue() + i2.GetValue());
        }

        public static EncryptedVariables.SafeInt operator -(EncryptedVariables.SafeInt i1,EncryptedVariables.SafeInt i2)
        {
            return new EncryptedVariables.SafeInt(i1.GetValue() - i2.GetValue());
        }
    }
}
