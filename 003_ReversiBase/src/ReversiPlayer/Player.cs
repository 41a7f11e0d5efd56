/*
 * Defines the base for reversi players and three single-string class attributes that describe a
 * player. A player receives a Board, its piece type and an event receiver through Init, and picks
 * moves through the abstract Thinking. CheckPass asks the Init board whether any legal cell
 * remains, and GetAttribute reads the descriptive attributes through reflection.
 */
using System;

using ReversiBase;

namespace ReversiPlayer
{
    /// <summary>
    /// Each of the three attributes keeps one string behind a lowercase name property, and
    /// GetAttribute reads that property by this exact name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple=false)]
    public class AuthorAttribute : Attribute
    {
        private string _name;

        public AuthorAttribute(string name)
        {
            _name = name;
        }

        public string name
        {
            get { return _name; }
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class NameAttribute : Attribute
    {
        private string _name;
        public NameAttribute(string name)
        {
            _name = name;
        }

        public string name
        {
            get { return _name; }
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class EmailAttribute : Attribute
    {
        private string _name;
        public EmailAttribute(string name)
        {
            _name = name;
        }

        public string name
        {
            get { return _name; }
        }
    }

    /// <summary>
    /// Subclasses that declare none of their own inherit these defaults; because AllowMultiple is
    /// false, a subclass attribute of the same type replaces the base one.
    /// </summary>
    [Author("")]
    [Name("untitled")]
    [Email("")]
    public abstract class Player
    {
        /// <summary>
        /// Set only by Init; CheckPass reads it, so Init must run first or CheckPass throws
        /// NullReferenceException.
        /// </summary>
        private Board board;
        internal object eventReceiver;
        public int pieceType;

        public void Init(Board board, int pieceType, object eventReceiver)
        {
            this.board = board;
            this.pieceType = pieceType;
            this.eventReceiver = eventReceiver;
        }

        /// <summary>
        /// Receives a board to reason on and returns the chosen cell as a MathPoint.
        /// </summary>
        public abstract MathPoint Thinking(Board virtualBoard);


        public virtual void ClickMath(int x, int y)
        {
        }

        public virtual void ThinkingTime(int time)
        {
        }

        public bool CheckPass()
        {
            // True when pieceType has no legal cell on the board given to Init; the count uses the
            // non-writing check, so the board is unchanged.
            return board.CanPlaceCount(pieceType) == 0;
        }

        public string GetAttribute(Type type)
        {
            // Returned when the class carries no attribute of the requested type.
            string value = "undefined";
            foreach (Attribute attr
                in this.GetType().GetCustomAttributes(
                    type,
                    true
                )
            )
            {
                // The attribute type must have a public property called name; otherwise
                // GetProperty returns null and this line throws. If several attributes match, the
                // last one read wins.
                value = (string)type.GetProperty("name").GetValue(attr, null);
            }
            return value;
        }
    }
}
