/*
 * Stand-in of the game's web servers, on a loopback port: it answers the promo request with the
 * campaign in campaign.json beside it, serves the promo's blank image, and takes the feedback and
 * contest form posts, printing their fields and answering OK.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web;

public static class Server
{
	/// <summary>Serves on 127.0.0.1:port until the listener is stopped.</summary>
	public static HttpListener Start( int port, TextWriter log )
	{
		var listener = new HttpListener();
		listener.Prefixes.Add( "http://127.0.0.1:" + port + "/" );
		listener.Start();
		Task.Run( () => {
			while( listener.IsListening )
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch( Exception ) { return; }
				Answer( context, log );
			}
		} );
		return listener;
	}

	static void Answer( HttpListenerContext context, TextWriter log )
	{
		string path = context.Request.Url.AbsolutePath;
		byte[] body;
		if( path.EndsWith( ".png" ) )
		{
			body = File.ReadAllBytes( Path.Combine( AppContext.BaseDirectory, "promo.png" ) );
			context.Response.ContentType = "image/png";
		}
		else if( context.Request.HttpMethod == "POST" )
		{
			string form = new StreamReader( context.Request.InputStream ).ReadToEnd();
			var fields = HttpUtility.ParseQueryString( form );
			var line = new StringBuilder( "[server] " + path + ":" );
			foreach( string key in fields )
				line.Append( ' ' ).Append( key ).Append( '=' ).Append( fields[key] );
			lock( log )
				log.WriteLine( line );
			body = Encoding.UTF8.GetBytes( "OK" );
		}
		else if( path.EndsWith( "ingame_promo" ) )
			body = File.ReadAllBytes( Path.Combine( AppContext.BaseDirectory, "campaign.json" ) );
		else
		{
			context.Response.StatusCode = 404;
			body = Encoding.UTF8.GetBytes( "not found" );
		}
		context.Response.OutputStream.Write( body, 0, body.Length );
		context.Response.Close();
	}

	public static void Main( string[] args )
	{
		int port = args.Length > 0 ? int.Parse( args[0] ) : 5080;
		Start( port, Console.Out );
		Console.WriteLine( "[server] serving on 127.0.0.1:" + port );
		System.Threading.Thread.Sleep( System.Threading.Timeout.Infinite );
	}
}
