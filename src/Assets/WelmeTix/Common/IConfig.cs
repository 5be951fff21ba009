/*
 * A configuration that loads itself from a text reader and reports whether this succeeded.
 */
using System.IO;

public interface IConfig
{
    bool Setup(StreamReader reader);
}
