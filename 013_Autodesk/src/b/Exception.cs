/*
 * Serializable exception that only forwards its constructors to System.Exception; the protected
 * constructor supports deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace b
{
    [Serializable]
    class Exception : System.Exception
    {

        //*** Constructors
        protected Exception(SerializationInfo info, StreamingContext context) : base( info, context ){}

        public Exception(string message, System.Exception innerException) : base( message, innerException ) {}

        public Exception(string message) : base( message ){}
    }
}
