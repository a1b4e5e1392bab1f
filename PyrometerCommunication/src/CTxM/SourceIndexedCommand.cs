using System;

namespace PyrometerCommunication.CTxM
{
    public abstract class SourceIndexedCommand
    {
        /// <summary>
        /// This is the non-generic entry point, so commands of different T can be held and built
        /// through one base type.
        /// </summary>
        public abstract Command GetCommand(Source source, int i);
    }

    /// <summary>
    /// Command which depends on a selected source and can also be used for variable index values.
    /// (Limited to values returning a command with dynamic indexer.)
    /// </summary>
    /// <typeparam name="T">The source type.</typeparam>
    public class SourceIndexedCommand<T> : SourceIndexedCommand
    {
        public readonly Func<Source, int, byte[]> cmd;
        public readonly int paramLength;
        public readonly int answerLength;
        public readonly byte[] getbytes;
        public readonly Func<Source, int, string> name;
        public readonly ByteConverter<T> converter;

        /// <param name="cmd"><see cref="Command.cmd"/></param>
        /// <param name="converter"><see cref="Command.converter"/></param>
        /// <param name="paramLength"><see cref="Command.paramLength"/></param>
        /// <param name="answerLength"><see cref="Command.answerLength"/></param>
        /// <param name="getbytes"><see cref="Command.getbytes"/></param>
        /// <param name="name"><see cref="Command.name"/></param>
        public SourceIndexedCommand(Func<Source, int, byte[]> cmd, ByteConverter<T> converter, int paramLength, int answerLength, byte[] getbytes, Func<Source, int, string> name, int[] possibleIndexes)
        {
            this.converter = converter;
            this.cmd = cmd;
            this.paramLength = paramLength;
            this.answerLength = answerLength;
            this.name = name;
            this.getbytes = getbytes;
        }

        /// <summary>
        /// Uses Command.DefaultGetBytes().
        /// </summary>
        /// <param name="cmd"><see cref="Command.cmd"/></param>
        /// <param name="converter"><see cref="Command.converter"/></param>
        /// <param name="paramLength"><see cref="Command.paramLength"/></param>
        /// <param name="answerLength"><see cref="Command.answerLength"/></param>
        /// <param name="name"><see cref="Command.name"/></param>
        public SourceIndexedCommand(Func<Source, int, byte[]> cmd, ByteConverter<T> converter, int paramLength, int answerLength, Func<Source, int, string> name)
        {
            this.converter = converter;
            this.cmd = cmd;
            this.paramLength = paramLength;
            this.answerLength = answerLength;
            this.name = name;
            // The default get-bytes come from paramLength, so they are computed once per instance,
            // not once per call.
            this.getbytes = Command.DefaultGetBytes(paramLength);
        }

        /// <param name="cmd"><see cref="Command.cmd"/></param>
        /// <param name="converter"><see cref="Command.converter"/></param>
        /// <param name="paramLength"><see cref="Command.paramLength"/></param>
        /// <param name="answerLength"><see cref="Command.answerLength"/></param>
        /// <param name="getbytes"><see cref="Command.getbytes"/></param>
        /// <param name="name"><see cref="Command.name"/></param>
        public SourceIndexedCommand(Func<Source, int, byte[]> cmd, ByteConverter<T> converter, int paramLength, int answerLength, byte[] getbytes, Func<Source, int, string> name)
        {
            this.converter = converter;
            this.cmd = cmd;
            this.paramLength = paramLength;
            this.answerLength = answerLength;
            this.name = name;
            this.getbytes = getbytes;
        }

        public Command<T> Get(Source source, int i)
        {
            // Each call builds a new Command. The cmd and name delegates run on every call with
            // the same source and index.
            return new Command<T>(this.cmd.Invoke(source, i), converter, paramLength, answerLength, getbytes, name.Invoke(source, i));
        }

        public Command<T> this[Source source, int index]
        {
            // The indexer builds exactly what Get(source, index) builds.
            get { return new Command<T>(this.cmd.Invoke(source, index), converter, paramLength, answerLength, getbytes, name.Invoke(source, index)); }
        }

        public override Command GetCommand(Source source, int i)
        {
            return Get(source, i);
        }
    }

}
