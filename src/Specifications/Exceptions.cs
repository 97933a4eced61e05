/*
 * Declares four internal exception types that only pass a message, plus an inner exception for
 * FileReadException, to their base. Two derive from InvalidOperationException and two from
 * IOException, so catching those base types also catches them.
 */
using System;
using System.IO;

namespace NationalInstruments.Semiconductor.Specifications
{
    internal class MissingNameException : InvalidOperationException
    {
        public MissingNameException(string message)
            : base(message)
        {
        }
    }

    internal class DuplicateItemException : InvalidOperationException
    {
        public DuplicateItemException(string message)
            : base(message)
        {
        }
    }

    internal class FileReadException : IOException
    {
        public FileReadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    internal class FileLoadException : IOException
    {
        public FileLoadException(string message)
            : base(message)
        {
        }
    }
}
