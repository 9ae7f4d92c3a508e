// Stand-in for the HTTP client library's HTTP.HTTPException (src/HTTP holds its ParseException): an exception with a message.
using System;

namespace HTTP
{
    public class HTTPException : Exception
    {
        public HTTPException(string message) : base(message) { }
    }
}
