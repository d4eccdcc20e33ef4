/*
 * Holds one action attached to an object event, with the values chosen for its parameters, and
 * turns it into output code. The editor asks GetPropertyTable for a grid built from the
 * parameters, lets the user edit it, and WriteBackValues then copies the edits into
 * _ParameterValues. Compile takes one of the action's code templates, replaces its placeholders
 * with parameter values, instance numbers and project properties found through GetProperty, and
 * writes the result as one indented line.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System;

namespace WindowsFormsApplication1
{
    [Serializable]
    public class EventAction
    {
        public Action _Action = null;
        public ObjectEvent _ObjectEvent = null;
        /// <summary>
        /// Keyed by parameter name; the constructor puts in every name with null, so Contains
        /// separates a known parameter that has no value yet from an unknown name.
        /// </summary>
        public Hashtable _ParameterValues = new Hashtable();
        /// <summary>
        /// Not saved with the project, so after loading it is null until GetPropertyTable creates
        /// it again.
        /// </summary>
        [NonSerialized]
        public PropertyTable _PropertyTable = new PropertyTable();

        /// <summary>
        /// Finds the parameter whose Pos equals Number and returns its value as text; returns an
        /// empty string when no parameter has that position or its value is still null.
        /// </summary>
        public string ParValue(int Number)
        {
            foreach (Parameter p in _Action._Parameters)
                if (p.Pos == Number) return Convert.ToString(_ParameterValues[p.Name]);
            return "";
        }

        /// <summary>
        /// Throws if two of the action's parameters share a name, because Hashtable.Add refuses
        /// duplicate keys.
        /// </summary>
        public EventAction(ObjectEvent oe, Action a)
        {
            _Action = a;
            _ObjectEvent = oe;
            foreach (Parameter p in a._Parameters) _ParameterValues.Add(p.Name, null);
        }

        public PropertyTable GetPropertyTable(DsProject Project)
        {
            if (_PropertyTable == null) _PropertyTable = new PropertyTable();
            // The table is filled only while its count differs from the parameter count, so a
            // table already built is returned with its edited values.
            if( _PropertyTable.Properties.Count != _Action._Parameters.Count )
                foreach (Parameter p in _Action._Parameters)
                {

                    // A parameter with a non-empty domain becomes a pick list edited with
                    // FlagsEditor; any other parameter is shown as a string holding its current
                    // value.
                    if (p.GetDomain(Project).Count() > 0)
                    {
                        _PropertyTable.Properties.Add(new PropertySpec(p.Name, typeof(MyCollection), null, null, "x", typeof(FlagsEditor), ""));
                        _PropertyTable[p.Name] = new MyCollection(p.Name, p.GetDomain(Project), 0, _PropertyTable.ValueChanged);
                    }
                    else
                    {
                        _PropertyTable.Properties.Add(new PropertySpec(p.Name, typeof(string), null, "From process...", ""));
                        _PropertyTable[p.Name] = Convert.ToString(_ParameterValues[p.Name]);
                    }
                }
            return _PropertyTable;
        }

        /// <summary>
        /// Call after the grid from GetPropertyTable has been edited; only names that are
        /// parameters of this action are copied back.
        /// </summary>
        public void WriteBackValues()
        {
            foreach (PropertySpec ps in _PropertyTable.Properties)
                if (_ParameterValues.Contains(ps.Name)) _ParameterValues[ps.Name] = _PropertyTable[ps.Name];
        }

        public string GetPropertyObjectName(string Part)
        {
            int i1 = Part.IndexOf("(");
            int i2 = Part.IndexOf(")");
            string sub = Part.Substring(i1 + 1, i2 - i1 - 1);
            string NameOfObject = "";

            if( sub.IndexOf('@') < 0 ) NameOfObject = sub;
            else 
            {
              sub = sub.Substring(1, sub.Length-2);
              int Pos = Convert.ToInt32(sub);
              NameOfObject = ParValue(Pos);
            }
  
            return NameOfObject;
        }

        public string GetProperty(DsProject dsp, string Line)
        {
            Line = Line.Trim().ToLower();
            Line = Line.Substring(1, Line.Length-2);
            string[] parts = Line.Split('.');

            if (parts[0].Substring(0, 3) == "obj")
            {
                string ObjectName = GetPropertyObjectName(parts[0]);
                Object obj = dsp.GetObject(ObjectName);
                if (obj == null) return "";
                object o = obj.GetProperty(parts[1]);
                // A Sprite or, for rooms, a Screen value is looked into with the third part; any
                // other value is returned as text. A background without a second part gives its
                // number.
                if (o is Sprite) return ((Sprite)o).GetProperty(parts[2]).ToString();
                else return obj.GetProperty(parts[1]).ToString();
            }
            else if (parts[0].Substring(0, 3) == "roo")
            {
                string RoomName = GetPropertyObjectName(parts[0]);
                Room obj = dsp.GetRoom(RoomName);
                if (obj == null) return "";
                object o = obj.GetProperty(parts[1]);
                if (o is Screen) return ((Screen)o).GetProperty(parts[2]).ToString();
                else return obj.GetProperty(parts[1]).ToString();
            }
            else if (parts[0].Substring(0, 3) == "bac")
            {
                string BackgroundName = GetPropertyObjectName(parts[0]);
                Background bg = dsp.GetBackground(BackgroundName);
                if (bg == null) return "";
                if (parts.Length > 1) return bg.GetProperty(parts[1]).ToString();
                return bg._Number.ToString();
            }

            return "";
        }

        /// <summary>
        /// Writes only the template at index Pos (0 to 2) of _ActionCodes; Indent 2, for example,
        /// puts two tabs in front of it.
        /// </summary>
        public void Compile(StreamWriter w, Action.TCodePosition Pos, int Indent, ObjectInstance oi)
        {
            string indent = "";
            for (int i = 0; i < Indent; i++) indent += "\t";

            for (int i = 0; i < 3; i++)
                if (i == (int)Pos)
                {
                    string line = _Action._ActionCodes[i];

                    bool FoundAtLeastOneParam = true;
                    // Repeats the whole pass until a pass finds no placeholder, so placeholders
                    // brought in by an earlier replacement are resolved too.
                    while (FoundAtLeastOneParam)
                    {
                        FoundAtLeastOneParam = false;

                        foreach (Parameter p in _Action._Parameters)
                        {
                            // Each '!n!', with n a parameter position, becomes that parameter's
                            // value, or nothing when the value is null.
                            if (line.IndexOf("!" + p.Pos + "!") >= 0)
                            {
                                string s = "";
                                if (_ParameterValues[p.Name] != null) s = _ParameterValues[p.Name].ToString();
                                line = line.Replace("!" + p.Pos + "!", s);
                                FoundAtLeastOneParam = true;
                            }
                        }

                        if (line.IndexOf("!self_screen!") >= 0)
                        {
                            string s = oi._Screen._Screen.ToString();
                            line = line.Replace("!self_screen!", s);
                            FoundAtLeastOneParam = true;
                        }

                        if (line.IndexOf("!self_sprite!") >= 0)
                        {
                            string s = oi._Number.ToString();
                            line = line.Replace("!self_sprite!", s);
                            FoundAtLeastOneParam = true;
                        }

                        // Each of these three blocks takes the first token from '!object', '!room'
                        // or '!background' up to the next '!' and replaces every copy of it with
                        // what GetProperty finds in the instance's project.
                        if (line.IndexOf("!object") >= 0)
                        {
                            int i1 = line.IndexOf("!object");
                            int i2 = line.IndexOf("!", i1 + 1);
                            string s = line.Substring(i1, i2 - i1 + 1);
                            string s2 = GetProperty(oi._Object._Project, s);
                            line = line.Replace(s, s2);
                            FoundAtLeastOneParam = true;
                        }
                        if (line.IndexOf("!room") >= 0)
                        {
                            int i1 = line.IndexOf("!room");
                            int i2 = line.IndexOf("!", i1 + 1);
                            string s = line.Substring(i1, i2 - i1 + 1);
                            string s2 = GetProperty(oi._Object._Project, s);
                            line = line.Replace(s, s2);
                            FoundAtLeastOneParam = true;
                        }
                        if (line.IndexOf("!background") >= 0)
                        {
                            int i1 = line.IndexOf("!background");
                            int i2 = line.IndexOf("!", i1 + 1);
                            string s = line.Substring(i1, i2 - i1 + 1);
                            string s2 = GetProperty(oi._Object._Project, s);
                            line = line.Replace(s, s2);
                            FoundAtLeastOneParam = true;
                        }  
                    }

                    w.WriteLine(indent + line);
                }
        }

        /// <summary>
        /// Gives the text 'Unknown parameter' instead of null for a name that is not a parameter.
        /// </summary>
        public object ParameterValue(string Name)
        {
            if (_ParameterValues.Contains(Name)) return _ParameterValues[Name];
            return "Unknown parameter";
        }
        
        /// <summary>
        /// Lists values in parameter order, e.g. 'Move' with values 3 and null gives 'Move(3,)';
        /// with no parameters it gives 'Move()'.
        /// </summary>
        public override string ToString()
        {
            string s = _Action._Name + "(";
            foreach (Parameter p in _Action._Parameters) s += ParameterValue(p.Name) + ",";
            if (_Action._Parameters.Count == 0) return s + ")";
            return s.Substring(0, s.Length - 1) + ")";
        }
    }
}
