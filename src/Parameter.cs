/*
 * Defines serializable parameter kinds, each holding a name, a comment and a position, and a
 * factory that picks the kind from a domain string. GetDomain then lists the values a parameter
 * may take within a DsProject. The base returns an empty list, as do the integer and string kinds,
 * which do not override it. The boolean kind offers "true" and "false", the background, sprite,
 * object and room kinds copy the matching project list, and the screen kind offers Top and Bottom.
 */
using System;
using System.Collections.Generic;

namespace WindowsFormsApplication1
{
    [Serializable]
    public class Parameter
    {
        public string Name;
        public string Comment;
        public int Pos = -1;

        public Parameter(string name, int pos)
        {
            Name = name; Pos = pos;
        }
        /// <summary>
        /// Returns null when the domain matches no branch, so callers must check the result.
        /// </summary>
        public static Parameter NewParam(string name, string domain, int pos)
        {
            // Matching is case-insensitive and ignores surrounding spaces, so " Integer " and
            // "integer" give the same kind; a blank domain is treated as "string".
            domain=domain.Trim().ToLower();
            if(domain=="")domain="string";
            // For an undefined domain the kind is guessed from the name: "BoxWidth" or "MaxHeight"
            // becomes an integer parameter, anything else a string one.
            if(domain=="undefined") {
                if(name.ToLower().IndexOf("width")>=0 || name.ToLower().IndexOf("height")>=0) return new IntegerParameter(name, pos);
                else return new StringParameter(name, pos);
            }
            else if(domain=="integer") {
                return new IntegerParameter(name, pos);
            }
            else if(domain=="background") {
                return new BackgroundParameter(name, pos);
            }
            else if(domain=="string") {
                return new StringParameter(name, pos);
            }
            else if(domain=="boolean") {
                return new BooleanParameter(name, pos);
            }
            else if((domain=="sprite" || (name.ToLower().IndexOf("sprite")>=0 && name.ToLower().IndexOf("number")>=0))) {
                return new SpriteParameter(name, pos);
            }
            else if(domain=="object") {
                return new ObjectParameter(name, pos);
            }
            else if(domain=="room") {
                return new RoomParameter(name, pos);
            }
            else if(domain=="screen") {
                return new ScreenParameter(name, pos);
            }
            else return null;
        }

        public virtual List<object> GetDomain(DsProject p) { return new List<object>(); }
        public override string ToString()
        {
            return Name.ToString();
        }
    }

    [Serializable]
    public class IntegerParameter : Parameter
    {
        public IntegerParameter(string name, int pos) : base(name, pos) { }
    }

    [Serializable]
    public class StringParameter : Parameter
    {
        public StringParameter(string name, int pos) : base(name, pos) { }
    }

    [Serializable]
    public class BooleanParameter : Parameter
    {
        public BooleanParameter(string name, int pos) : base(name, pos) { }
        public override List<object> GetDomain(DsProject p) { return new List<object> { "true", "false" }; }
    }

    [Serializable]
    public class BackgroundParameter : Parameter
    {
        public BackgroundParameter(string name, int pos) : base(name, pos) { }
        /// <summary>
        /// Builds a new list from the project's collection, so adding to or removing from the
        /// result leaves the project's list unchanged.
        /// </summary>
        public override List<object> GetDomain(DsProject p) { return new List<object>(p._Backgrounds); }
    }

    [Serializable]
    public class SpriteParameter : Parameter
    {
        public SpriteParameter(string name, int pos) : base(name, pos) { }
        public override List<object> GetDomain(DsProject p) { return new List<object>(p._Sprites); }
    }

    [Serializable]
    public class ObjectParameter : Parameter
    {
        public ObjectParameter(string name, int pos) : base(name, pos) { }
        public override List<object> GetDomain(DsProject p) { return new List<object>(p._Objects); }
    }

    [Serializable]
    public class RoomParameter : Parameter
    {
        public RoomParameter(string name, int pos) : base(name, pos) { }
        public override List<object> GetDomain(DsProject p) { return new List<object>(p._Rooms); }
    }

    [Serializable]
    public class ScreenParameter : Parameter
    {
        public ScreenParameter(string name, int pos) : base(name, pos) { }
        public override List<object> GetDomain(DsProject p) { return new List<object> { Screen.TScreen.Top, Screen.TScreen.Bottom }; }
    }
}
