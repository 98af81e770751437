// Stands in for the game server's codec (shared/server-api.md 1.2-1.5): the request's form field p
// is base64 of AES-128-CBC (POST_DESCRYPT_KEY/IV) over a PKCS#7-padded msgpack map str->str; the
// answer is msgpack of the response map, zero-padded and AES-128-CBC encrypted (DESCRYPT_KEY/IV).
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;
using MessagePack;

namespace Server;

public sealed class Wire(byte[] postKey, byte[] postIv, byte[] key, byte[] iv)
{
    // Form field p -> the request map; throws on anything that is not a valid request.
    public Dictionary<string, string> Read(string p)
    {
        using Aes aes = Aes.Create();
        aes.Key = postKey;
        byte[] plain = aes.DecryptCbc(Convert.FromBase64String(p), postIv, PaddingMode.None);
        int pad = plain.Length == 0 ? 0 : plain[^1];
        if (pad < 1 || pad > 16 || pad > plain.Length) throw new FormatException("bad padding");
        var reader = new MessagePackReader(plain.AsMemory(0, plain.Length - pad));
        var map = new Dictionary<string, string>();
        for (int n = reader.ReadMapHeader(); n > 0; n--) map[reader.ReadString()] = reader.ReadString();
        return map;
    }

    // The response map -> encrypted bytes (ints as msgpack ints, order kept).
    public byte[] Write(JsonObject response)
    {
        var buffer = new ArrayBufferWriter<byte>();
        var writer = new MessagePackWriter(buffer);
        Pack(ref writer, response);
        writer.Flush();
        byte[] plain = new byte[(buffer.WrittenCount + 15) / 16 * 16];
        buffer.WrittenSpan.CopyTo(plain);
        using Aes aes = Aes.Create();
        aes.Key = key;
        return aes.EncryptCbc(plain, iv, PaddingMode.None);
    }

    static void Pack(ref MessagePackWriter w, JsonNode node)
    {
        switch (node)
        {
            case null:
                w.WriteNil();
                break;
            case JsonObject map:
                w.WriteMapHeader(map.Count);
                foreach (var pair in map) { w.Write(pair.Key); Pack(ref w, pair.Value); }
                break;
            case JsonArray list:
                w.WriteArrayHeader(list.Count);
                foreach (JsonNode item in list) Pack(ref w, item);
                break;
            default:
                switch (node.GetValueKind())
                {
                    case JsonValueKind.String: w.Write((string)node); break;
                    case JsonValueKind.True: w.Write(true); break;
                    case JsonValueKind.False: w.Write(false); break;
                    case JsonValueKind.Number:
                        string text = node.ToJsonString();
                        if (long.TryParse(text, out long l)) w.Write(l); else w.Write(double.Parse(text, System.Globalization.CultureInfo.InvariantCulture));
                        break;
                    default: w.WriteNil(); break;
                }
                break;
        }
    }
}
