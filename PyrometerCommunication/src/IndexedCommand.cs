/*
 * Families of commands that differ only by an index: IndexedCommand<T> keeps functions that build
 * the command bytes and the name from that index. Each lookup creates a new Command<T>, with
 * answer length equal to parameter length. The static Get builds the command for one index from
 * each family, in array order.
 */
using System;

namespace PyrometerCommunication {
    public abstract class IndexedCommand {
        public static Command[] Get(IndexedCommand[] indexedCommands, int i) {
            Command[] commands = new Command[indexedCommands.Length];
            for (int j = 0; j < indexedCommands.Length; j++) {
                commands[j] = indexedCommands[j].GetCommand(i);
            }
            return commands;
        }

        public abstract Command GetCommand(int i);
    }

    public class IndexedCommand<T> : IndexedCommand {
        public readonly Func<int, byte[]> cmd;
        public readonly int paramLength;
        public readonly int answerLength;
        public readonly Func<int, string> name;

        public readonly ByteConverter<T> converter;

        public IndexedCommand(Func<int, byte[]> cmd, ByteConverter<T> converter, int paramLength, Func<int, string> name) {
            this.converter = converter;
            this.cmd = cmd;
            this.paramLength = paramLength;
            answerLength = paramLength;
            this.name = name;
        }

        /// <summary>
        /// The indexer and Get build identical commands.
        /// </summary>
        public Command<T> this[int i] => new Command<T>(cmd(i), converter, paramLength, name(i));

        public Command<T> Get(int i) {
            return new Command<T>(cmd(i), converter, paramLength, name(i));
        }

        public override Command GetCommand(int i) {
            return Get(i);
        }
    }
}
