// Build tool of the stand-in for the SpreadsheetGear component: renames each type, method and field
// marked [ILName("x")] to "x" and drops the mark. Run on the built assembly; a second run changes nothing.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mono.Cecil;

static class Program
{
    static int Main(string[] args)
    {
        string path = args[0], pdb = Path.ChangeExtension(path, ".pdb");
        bool symbols = File.Exists(pdb);
        var rp = new ReaderParameters { ReadSymbols = symbols };
        if (symbols)
            rp.SymbolStream = new MemoryStream(File.ReadAllBytes(pdb));
        using (var module = ModuleDefinition.ReadModule(new MemoryStream(File.ReadAllBytes(path)), rp))
        {
            int count = 0;
            foreach (var type in module.GetTypes().ToList())
            {
                count += Rename(type);
                foreach (var m in type.Methods)
                    count += Rename(m);
                foreach (var f in type.Fields)
                    count += Rename(f);
            }
            if (count > 0)
                module.Write(path, new WriterParameters { WriteSymbols = symbols });
            System.Console.WriteLine("ILNames: " + count + " name(s) given in " + Path.GetFileName(path));
        }
        return 0;
    }

    static int Rename(IMemberDefinition member)
    {
        var attributes = ((ICustomAttributeProvider)member).CustomAttributes;
        var mark = attributes.FirstOrDefault(a => a.AttributeType.Name == "ILNameAttribute");
        if (mark == null)
            return 0;
        member.Name = (string)mark.ConstructorArguments[0].Value;
        attributes.Remove(mark);
        return 1;
    }
}
