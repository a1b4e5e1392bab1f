/*
 * Describes one device command by its command bytes, parameter and answer lengths, name and a
 * default parameter pattern (GetBytes); Command<T> adds the converter between those bytes and T.
 * When no pattern is given, DefaultGetBytes fills it with 0xFF and, for lengths above two, sets
 * the first byte to 0x7F, e.g. length 4 gives 7F FF FF FF.
 */
using System;

namespace PyrometerCommunication {
    public abstract class Command {
        public readonly byte[] Cmd;
        public readonly byte[] GetBytes;

        public readonly int ParamLength;
        public readonly int AnswerLength;

        public readonly String Name;

        protected Command(byte[] cmd, int paramLength, int answerLength, byte[] getbytes, string name) {
            Cmd = cmd;
            ParamLength = paramLength;
            AnswerLength = answerLength;
            Name = name;

            if (getbytes == null) {
                getbytes = DefaultGetBytes(paramLength);
            }

            GetBytes = getbytes;
        }

        public static byte[] DefaultGetBytes(int length) {
            byte[] getbytes = new byte[length];
            for (int i = 0; i < length; i++) {
                getbytes[i] = 0xFF;
            }
            if (length > 2) {
                getbytes[0] = 0x7F;
            }
            return getbytes;
        }
    }

    public class Command<T> : Command {
        public readonly ByteConverter<T> converter;

        /// <summary>
        /// The answer length defaults to the parameter length.
        /// </summary>
        public Command(byte[] cmd, ByteConverter<T> converter, int paramLength, string name) : this(cmd, converter, paramLength, paramLength, null, name) { }

        public Command(byte[] cmd, ByteConverter<T> converter, int paramLength, int answerLength, string name) : this(cmd, converter, paramLength, answerLength, null, name) {
        }

        public Command(byte[] cmd, ByteConverter<T> converter, int paramLength, int answerLength, byte[] getbytes, string name) : base(cmd, paramLength, answerLength, getbytes, name) {
            this.converter = converter;
        }
    }
}
