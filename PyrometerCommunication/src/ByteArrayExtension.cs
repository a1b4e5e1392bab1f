/*
 * Extension methods that copy a run of bytes from an array into a new array; a run ending past the
 * array's end throws ArgumentException, and GetTwoBytesAt copies exactly two bytes.
 */
using System;

namespace PyrometerCommunication {
    public static class ByteArrayExtension {
        public static byte[] GetSubArray(this byte[] array , int startIndex , int length) {
            if (startIndex + length > array.Length) {
                throw new ArgumentException();
            }
            byte[] subArray = new byte[length];
            for (int i = 0; i < length; i++) {
                subArray[i] = array[i + startIndex];
            }
            return subArray;
        }

        public static byte[] GetTwoBytesAt(this byte[] array , int startIndex) {
            return GetSubArray(array , startIndex , 2);
        }
    }
}
