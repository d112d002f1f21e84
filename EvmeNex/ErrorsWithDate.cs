using System;
using System.Diagnostics;

namespace EvmeNex
{ 
  public class ErrorsWithDate : TextWriterTraceListener
  {
    public ErrorsWithDate(String fileName, String name) : base(fileName, name)
    {

    }

    public override void WriteLine(String message)
    {
      // Prefixes every line with the current local date and time; a null message is written as
      // just the timestamp.
      base.WriteLine(String.Format("{0}: {1}", DateTime.Now, message ?? ""));
    }
  }
}
