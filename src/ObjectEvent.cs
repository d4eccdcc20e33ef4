/*
 * Models one event of a game object and turns it into C. The event's type picks a guard condition,
 * and its actions are compiled inside that guard; a Step event's actions are written with no guard
 * at all. ToString gives the label shown in the object editor's event list. PossibleEvents gives
 * the type names that the editor offers and later parses back with Enum.Parse. Collision guards
 * are built per placed instance, from the other instances on the same screen.
 */
using System.Collections.Generic;
using System;
namespace WindowsFormsApplication1
{
    [Serializable]
    public class ObjectEvent
    {
        /// <summary>
        /// These names double as the editor's menu entries and as strings parsed back into this
        /// enum, so renaming a member changes both.
        /// </summary>
        public enum TEventType { Create, Destroy, Collision, KeyNewPress, KeyHeld, KeyReleased, Stylus, Step };

        public TEventType _EventType;
        public string Naam = "";
        public List<EventAction> _Actions = new List<EventAction>();
        /// <summary>
        /// _OtherObject is set only by the collision constructor, and _KeyName only by the key-name
        /// constructor. Each stays at its default otherwise.
        /// </summary>
        public Object _Object = null;
        public Object _OtherObject = null;
        public string _KeyName = "";

        public ObjectEvent(Object o, TEventType type)
        {
            _EventType = type;
            _Object = o;
        }

        public ObjectEvent(Object o, TEventType type, Object other_o)
        {
            _EventType = type;
            _OtherObject = other_o;
            _Object = o;
        }

        public ObjectEvent(Object o, TEventType type, string KeyName)
        {
            _EventType = type;
            _KeyName = KeyName;
            _Object = o;
        }

        public override string ToString()
        {
            switch (_EventType)
            {
                case TEventType.Collision: return _EventType.ToString() + " " + _OtherObject._Naam;
                case TEventType.KeyNewPress:
                case TEventType.KeyHeld:
                case TEventType.KeyReleased: return _EventType.ToString() + " " + _KeyName;
            }

            return _EventType.ToString();
        }

        public static List<string> PossibleEvents()
        {
            List<string> l = new List<string>();
            System.Reflection.FieldInfo[] fields = typeof(TEventType).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
            foreach (System.Reflection.FieldInfo field in fields ) l.Add(field.Name);
            return l;
        }

        public void Compile(System.IO.StreamWriter w, Action.TCodePosition Pos, int Indent, ObjectInstance objInst)
        {
            string indent = "";
            // One tab per level. The actions get Indent + 1 so they sit one level inside the
            // guard.
            for (int i = 0; i < Indent; i++) indent += "\t";

            w.WriteLine("");

            switch (_EventType)
            {
                case TEventType.KeyHeld: w.WriteLine(indent + "if( Pad.Held." + _KeyName + " ) {"); break;
                case TEventType.KeyNewPress: w.WriteLine(indent + "if( Pad.Newpress." + _KeyName + " ) {"); break;
                case TEventType.KeyReleased: w.WriteLine(indent + "if( Pad.Released." + _KeyName + " ) {"); break;
                // The condition starts as "0", so it is valid C even when nothing matches, giving
                // "if( 0 ) {". With instance 2 on Top and one other instance, 3, of the target
                // object, it becomes "if( 0 || Collision(Top, 2, 3) ) {".
                case TEventType.Collision: string hit = "0";
                    foreach (ObjectInstance o in objInst._Screen._Objects)
                        if (o._Number != objInst._Number && o._Object == _OtherObject) hit += " || Collision(" + objInst._Screen._Screen + ", " + objInst._Number + ", " + o._Number + ")";
                    w.WriteLine(indent + "if( " + hit + " ) {"); break;
                case TEventType.Step: break;
                case TEventType.Stylus: w.WriteLine(indent + "if( Stylus.Held && insideSprite(" + objInst._Screen._Screen + "," + objInst._Number + ", Stylus.X, Stylus.Y)) {"); break;
            }

            foreach (EventAction a in _Actions) a.Compile(w, Pos, Indent + 1, objInst);

            // Step opened no block above, so it must not close one.
            if (_EventType != TEventType.Step ) w.WriteLine(indent + "}");
        }
    }

    public delegate void PropertySpecEventHandler(object sender, PropertySpecEventArgs e);
}
