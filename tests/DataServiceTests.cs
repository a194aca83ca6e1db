/*
 * Tests two parts of DataService. SOAP Start payloads are serialized, and their CDATA content is
 * parsed back to check the XML. GetPlainCommand runs against a local HttpListener: a good answer
 * is fetched once and then served from the cache, and an error status throws without being cached.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Xml.Serialization;
using DataService.Commands.Common.Soap;
using DataService.Commands.Common.Soap.Configuration;
using DataService.Commands.Common.Soap.Create;
using DataService.Commands.GetPlain;
using ModelStore;
using Xunit;

public class DataServiceTests
{
    /// <summary>
    /// Start&lt;T&gt; carries its payload as a CDATA string. The helper serializes the envelope,
    /// expects one child whose first node is that CDATA section, and parses its text as the payload
    /// document.
    /// </summary>
    private static XElement Content<T>(Start<T> start)
    {
        Assert.StartsWith("<![CDATA[", start.XmlContent);
        var envelope = new StringWriter();
        new XmlSerializer(typeof(Start<T>)).Serialize(envelope, start);
        var content = Assert.IsType<XCData>(XElement.Parse(envelope.ToString()).Elements().Single().FirstNode);
        return XElement.Parse(content.Value);
    }

    [Fact]
    public void ConfigurationSerializesPartParamsAndTransform()
    {
        // The rotation is 90 about z and the translation is (1.5, 2, 3), which gives the expected
        // attribute strings 90 and 1.5.
        var part = new Part("M-100", "en-GB", new Transform(new Point3D { Z = 90 }, new Point3D { X = 1.5, Y = 2, Z = 3 }));
        part.AddParam(new Param("width", "300"));
        part.AddParam(new Param("height", "200"));

        XElement root = Content(new Start<ConfigurationData>(new ConfigurationData(part)));

        Assert.Equal("Configuration", root.Name.LocalName);
        XElement p = root.Element("assembly").Element("part");
        Assert.Equal("M-100", (string)p.Attribute("model"));
        Assert.Equal("en-GB", (string)p.Attribute("nLang"));
        // The params must come out in the order they were added: width, then height.
        Assert.Equal("false", (string)p.Element("paramList").Attribute("order"));
        Assert.Equal(new[] { "width=300", "height=200" },
            p.Element("paramList").Elements("param").Select(e => e.Attribute("name").Value + "=" + e.Attribute("value").Value));
        XElement rotate = p.Element("transformation").Element("rotate");
        Assert.Equal("90", (string)rotate.Attribute("z"));
        Assert.Equal("1.5", (string)p.Element("transformation").Element("translate").Attribute("x"));
    }

    [Fact]
    public void CreateSerializesFilesWithIdsAndDriverSettings()
    {
        // The second file is given Id 7, yet the test expects the ids 1 and 2 in file order.
        var create = new CreateData("zip", new DataService.Commands.Common.Soap.Create.File("ifc", "wall"));
        var second = new DataService.Commands.Common.Soap.Create.File("dwg", "door") { Id = 7 };
        second.AddSetting("units", "mm");
        create.AddFile(second);

        XElement root = Content(new Start<CreateData>(create));

        Assert.Equal("Create", root.Name.LocalName);
        Assert.Equal("zip", (string)root.Element("OutputType"));
        var files = root.Element("Files").Elements("File").ToList();
        Assert.Equal(new[] { "1", "2" }, files.Select(f => f.Attribute("id").Value));
        Assert.Equal("door", (string)files[1].Element("FileName"));
        Assert.Equal("dwg", (string)files[1].Element("FileFormat"));
        XElement setting = files[1].Element("FileSettings").Element("DriverOptions").Element("Setting");
        Assert.Equal("units", (string)setting.Attribute("id"));
        Assert.Equal("mm", (string)setting.Attribute("value"));
    }

    private static string FreePrefix() => $"http://127.0.0.1:{BlobServices.FreePort()}/";

    [Fact]
    public async Task GetPlainFetchesOnceThenAnswersFromTheCache()
    {
        string prefix = FreePrefix();
        var listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        // The server answers exactly two requests. The first gets the JSON body, with 200 only for
        // /changelog.json, and the second gets a bare 404.
        Task serve = Task.Run(() =>
        {
            var ctx = listener.GetContext();
            byte[] body = Encoding.UTF8.GetBytes("{\"latestversion\":\"7\"}");
            ctx.Response.StatusCode = ctx.Request.Url.AbsolutePath == "/changelog.json" ? 200 : 404;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
            ctx = listener.GetContext();
            ctx.Response.StatusCode = 404;
            ctx.Response.Close();
        });
        var cache = new MemoryStore();

        // The cache is empty here, so the body is fetched and stored under the full address.
        using (var reader = new StreamReader(new GetPlainCommand(cache, prefix + "changelog.json").GetSync().Result))
            Assert.Equal("{\"latestversion\":\"7\"}", reader.ReadToEnd());

        // The 404 makes GetResponse throw inside Fetch before Store runs, so nothing is cached for
        // this address.
        var ex = Assert.Throws<WebException>(() => new GetPlainCommand(cache, prefix + "missing.json").GetSync());
        Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)ex.Response).StatusCode);
        Assert.False(cache.Exists(prefix + "missing.json"));

        // Once both requests are served the listener stops, so this last call can only succeed
        // from the cache.
        await serve;
        listener.Stop();
        using (var reader = new StreamReader(new GetPlainCommand(cache, prefix + "changelog.json").GetSync().Result))
            Assert.Equal("{\"latestversion\":\"7\"}", reader.ReadToEnd());
    }
}
