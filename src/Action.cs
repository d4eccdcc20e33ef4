/*
 * Stores an action: a name, a comment, a list of typed parameters and three code sections kept in
 * _ActionCodes by TCodePosition order. Save writes these into a line-based ".act" file, with the
 * comment in a ".actx" file beside it. ReadFromXtenDS parses that same layout back, and
 * WriteAsHtml renders the action to a temporary HTML page. The three code slots are created by
 * both constructors and must exist before any of these methods index them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO.IsolatedStorage;

namespace WindowsFormsApplication1
{
    [Serializable]
    public class Action
    {
        /// <summary>
        /// The value order matches the slot indexes of _ActionCodes, so AtStart is 0, BeforeLoop 1
        /// and InsideLoop 2.
        /// </summary>
        public enum TCodePosition { 
            AtStart,
            BeforeLoop,
            InsideLoop
        }

        public string _Name = "";
        public string _Comment = "";

        /// <summary>
        /// Stays -1 until ReadFromXtenDS meets a TYPE line, for example "TYPE 1" sets it to 1.
        /// </summary>
        public int ExtenDSType = -1;

        //0=atstart
        //1=beforeloop
        //2=insideloop
        public List<String> _ActionCodes = new List<string>();
        public List<Parameter> _Parameters = new List<Parameter>();


        public string Folder = "";



        /// <summary>
        /// Fills the three code slots with empty strings, because Save, WriteAsHtml and
        /// ReadFromXtenDS index slots 0 to 2 directly.
        /// </summary>
        public Action()
        {
            _ActionCodes.Add("");
            _ActionCodes.Add("");
            _ActionCodes.Add("");
        }

        public Action(string Name, string Comment)
        {

            _ActionCodes.Add("");
            _ActionCodes.Add("");
            _ActionCodes.Add("");

            _Name = Name;
            _Comment = Comment;
        }

        public void Save(string Map)
        {
            // Map is used as a directory, so Map "C:\acts" and name "Jump" give
            // "C:\acts\Jump.act".
            String FileName = Map + "\\" + _Name + ".act";
            StreamWriter w = new StreamWriter(FileName);
            // The type line is written as 1 whatever ExtenDSType holds.
            w.WriteLine("TYPE 1");
            foreach (Parameter P in _Parameters)
            {
                String S = P.GetType().Name;
                // Strips the class-name suffix, so "IntegerParameter" becomes "Integer". A type name
                // shorter than "Parameter" makes Substring throw.
                S = S.Substring(0, S.Length - "Parameter".Length);
                w.WriteLine("ARG " + P.Name + ", " + S + "  (" + P.Comment + ")");
            }

            // Marks every line of the section with its prefix, so AtStart code "a\nb" is written
            // as "% a" and "%b". The reader uses these markers to put each line back in its slot.
            if (_ActionCodes[0].Trim() != "") w.WriteLine("% " + _ActionCodes[0].Trim().Replace("\n", "\n%"));
            if (_ActionCodes[1].Trim() != "") w.WriteLine("# " + _ActionCodes[1].Trim().Replace("\n", "\n#"));
            // InsideLoop code carries no marker, which is why the reader files every unmarked line
            // under slot 2.
            if (_ActionCodes[2].Trim() != "") w.WriteLine("  " + _ActionCodes[2].Trim());


            w.Close();

            // The comment goes to a separate ".actx" file so it can span several lines without
            // being parsed as code.
            FileName = Map + "\\" + _Name + ".actx";
            w = new StreamWriter(FileName);
            w.WriteLine(_Comment);
            w.Close();
        }

        public String WriteAsHtml() 
        {
            string Result = "<H2>" + _Name +"</H2>";
            Result += "<BR><BR>" + _Comment + "<BR>";
            foreach (Parameter P in _Parameters)
            {
                String S = P.GetType().Name;
                S = S.Substring(0, S.Length - "Parameter".Length);
                Result += "<B>ARG</B> " + P.Name + ", " + S + "  (" + P.Comment + ")<BR>";
            }
            Result += "<BR>";

            if (_ActionCodes[0].Trim() != "") Result += "<B>[AtStart]</B> "  + _ActionCodes[0].Trim().Replace("\n","<BR>") + "<BR>";
            if (_ActionCodes[1].Trim() != "") Result += "<B>[BeforeLoop]</B> "  + _ActionCodes[1].Trim().Replace("\n", "<BR>") + "<BR>";
            if (_ActionCodes[2].Trim() != "") Result += "<B>[InsideLoop]</B> "  + _ActionCodes[2].Trim().Replace("\n", "<BR>")+ "<BR>";



            // The same temp file name is reused, so each call overwrites the page from the
            // previous one. The caller gets only the path.
            string FileName = Path.Combine(Path.GetTempPath(), "temp.html");
            StreamWriter w = new StreamWriter(FileName);
            w.WriteLine(Result);
            w.Close();

            return FileName;

        }
     
        public void ReadFromXtenDS(String FileName)
        {
            StreamReader s = new StreamReader(FileName);
            int count = 1;
            while (!s.EndOfStream)
            {
                // Lines are trimmed, so indentation is lost and a blank line appends just "\n" to
                // the InsideLoop code.
                string Line = s.ReadLine().Trim();
                bool Handled = false;
                if (Line.Length >= 4)
                    if (Line.Substring(0, 4).ToLower() == "type")
                    {
                        ExtenDSType = Convert.ToInt32(Line.Split(' ')[1]);
                        Handled = true;
                    }
                if (Line.Length >= 3)
                    if (Line.Substring(0, 3).ToLower() == "arg")
                    {
                        // Skips the keyword and one separator. "ARG x, Integer  (c)" as Save writes it gives
                        // Naam "x", Soort " Integer  " and the comment "c".
                        string Param = Line.Substring(4, Line.Length-4).Trim();
                        string Naam = "";
                        string Soort = "";
                        string Comment = null;
                        // Without a comma the whole text is the name, Soort stays "" and Comment
                        // stays null.
                        if (Param.IndexOf(',') >= 0)
                        {
                            string[] Parts = Param.Split(new char[] { ',' }, 2);
                            Naam = Parts[0];
                            Soort = Parts[1];
                            int Bracket = Soort.IndexOf('(');
                            if (Bracket >= 0 && Soort.EndsWith(")"))
                            {
                                Comment = Soort.Substring(Bracket + 1, Soort.Length - Bracket - 2);
                                Soort = Soort.Substring(0, Bracket);
                            }
                        }
                        else Naam = Param.Trim();
                        // count numbers the parameters from 1 in file order.
                        Parameter p = Parameter.NewParam(Naam, Soort, count);
                        // A null result from NewParam is still added to the list, and ToString
                        // shows it as "<NULL>".
                        if (p != null) p.Comment = Comment;
                        count++;
                        _Parameters.Add(p);
                        Handled = true;
                    }
                if (Line.Length >= 1)
                    if (Line.Substring(0, 1).ToLower() == "%")
                    {
                        // Only the marker is dropped, so "% x=1" appends "\n x=1". The leading
                        // newline and spaces vanish on the next Save, which trims each section.
                        _ActionCodes[0] += "\n" + Line.Substring(1, Line.Length - 1);
                        Handled = true;
                    }
                if (Line.Length >= 1)
                    if (Line.Substring(0, 1).ToLower() == "#")
                    {
                        _ActionCodes[1] += "\n" + Line.Substring(1, Line.Length - 1);
                        Handled = true;
                    }
                if (!Handled)
                {
                    _ActionCodes[2] += "\n" + Line;
                }

            }
            s.Close();

            FileName = FileName.Replace(".act", ".actx");
            if (File.Exists(FileName))
            {
                s = new StreamReader(FileName);
                _Comment = s.ReadToEnd();
                s.Close();
            }

            // The name comes from the file path even when no ".actx" exists, so "C:\acts\Jump.act"
            // gives "Jump".
            _Name = new FileInfo(FileName).Name.Replace(".actx","");

        }

        public void Write(String FileName)
        { 

        }

        /// <summary>
        /// Gives a form like "Jump(a,b)". The trailing comma is cut off, and an action without
        /// parameters gives "Jump()".
        /// </summary>
        public override string ToString()
        {
            String S = _Name + "(";
            foreach (Parameter P in this._Parameters)
            {
                if (P==null) S += "<NULL>,";
                else S += P.ToString() + ",";
            }

            if (_Parameters.Count == 0) return S + ")";
            return S.Substring(0, S.Length - 1) + ")";
        }
    }
}
