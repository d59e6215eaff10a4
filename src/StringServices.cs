using System;

namespace IANETExport
{
	/// <summary>
    /// This class provides some simple string functions.
	/// </summary>
    class StringServices
    {
        StringServices()
        {
        }

        ///
        // Tells whether or not a <code>String</code> represents a null or undefined value.
        ///
        public static Boolean IsUndefined( String str )
        {
            return null == str;
        }

        ///
        // Tells whether or not a <code>String</code> is empty. 
        ///
        public static Boolean IsEmpty( String str )
        {
            // A null string is not empty; only a non-null string of length 0 is.
            return ( ! IsUndefined( str ) && 0 == str.Length );
        }
        
        ///
        // Tells whether or not a <code>String</code> consists of all whitespace.
        ///
        public static Boolean IsBlank( String str )
        {
            // A null string is not blank. An empty string counts as blank, because trimming it
            // leaves it empty.
            return ( ! IsUndefined( str ) && IsEmpty( str.Trim() ) );
        }

        ///
        // Tells whether or not a <code>String</code> is blank or undefined.
        ///
        public static Boolean IsUndefinedOrBlank( String str )
        {
            return ( IsUndefined( str ) || IsBlank( str ) );
        }

        ///
        // Tells whether or not a <code>String</code> represents a null or undefined value.
        ///
        public static Boolean IsNotUndefined( String str )
        {
            return ! IsUndefined( str );
        }

        ///
        // Tells whether or not a <code>String</code> is empty. 
        ///
        public static Boolean IsNotEmpty( String str )
        {
            // Returns true for null, since null is not empty.
            return ! IsEmpty( str );
        }
        
        ///
        // Tells whether or not a <code>String</code> consists of all whitespace.
        ///
        public static Boolean IsNotBlank( String str )
        {
            // Returns true for null, since null is not blank.
            return ! IsBlank( str );
        }

        ///
        // Tells whether or not a <code>String</code> is blank or undefined.
        ///
        public static Boolean IsNotUndefinedOrBlank( String str )
        {
            // True only for a non-null string that contains at least one non-whitespace character.
            return ! IsUndefinedOrBlank( str );
        }
    }
}
