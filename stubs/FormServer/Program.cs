// Stand-in for the server that receives the staff form: listens on the address given, prints the
// name and e-mail of each form POST and answers 200.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Web;

public static class FormServer
{
    public static void Main( string[] args )
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add( args.Length > 0 ? args[0] : "http://127.0.0.1:8080/" );
        listener.Start();
        Console.WriteLine( "listening on " + string.Join( " ", listener.Prefixes ) );
        while( true )
        {
            HttpListenerContext context = listener.GetContext();
            if( context.Request.HttpMethod == "POST" )
            {
                using( StreamReader body = new StreamReader( context.Request.InputStream ) )
                {
                    NameValueCollection form = HttpUtility.ParseQueryString( body.ReadToEnd() );
                    Console.WriteLine( "name: " + form["name"] + ", email: " + form["email"] );
                }
            }
            context.Response.StatusCode = 200;
            context.Response.Close();
        }
    }
}
