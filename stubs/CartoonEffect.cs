// Stand-in for the game's HLSL cartoon effect (MonoGame's effect compiler needs Windows): GLSL packed as MGFX bytes
using System.IO;
using System.Text;
using Microsoft.Xna.Framework.Graphics;

namespace PhantasmLib
{
    internal static class CartoonEffect
    {
        const string VertexShader =
            "#ifdef GL_ES\nprecision highp float;\nprecision mediump int;\n#endif\n" +
            "// VALMELOR cartoon effect, DirectionalLight vertex shader\n" +
            "uniform vec4 vs_uniforms_vec4[16];\n" +
            "uniform vec4 posFixup;\n" +
            "attribute vec4 vs_v0;\n" +
            "attribute vec4 vs_v1;\n" +
            "attribute vec4 vs_v2;\n" +
            "varying vec3 vNormal;\n" +
            "varying vec2 vTex;\n" +
            "void main()\n" +
            "{\n" +
            "    mat4 world = mat4(vs_uniforms_vec4[0], vs_uniforms_vec4[1], vs_uniforms_vec4[2], vs_uniforms_vec4[3]);\n" +
            "    mat4 view = mat4(vs_uniforms_vec4[4], vs_uniforms_vec4[5], vs_uniforms_vec4[6], vs_uniforms_vec4[7]);\n" +
            "    mat4 proj = mat4(vs_uniforms_vec4[8], vs_uniforms_vec4[9], vs_uniforms_vec4[10], vs_uniforms_vec4[11]);\n" +
            "    gl_Position = vs_v0 * world * view * proj;\n" +
            "    vNormal = (vec4(vs_v1.xyz, 0.0) * world).xyz;\n" +
            "    vTex = vs_v2.xy;\n" +
            "    gl_Position.y = gl_Position.y * posFixup.y;\n" +
            "    gl_Position.xy += posFixup.zw * gl_Position.ww;\n" +
            "    gl_Position.z = gl_Position.z * 2.0 - gl_Position.w;\n" +
            "}\n";

        const string PixelShader =
            "#ifdef GL_ES\nprecision mediump float;\nprecision mediump int;\n#endif\n" +
            "// VALMELOR cartoon effect, DirectionalLight pixel shader\n" +
            "uniform vec4 ps_uniforms_vec4[3];\n" +
            "uniform sampler2D ps_s0;\n" +
            "varying vec3 vNormal;\n" +
            "varying vec2 vTex;\n" +
            "void main()\n" +
            "{\n" +
            "    vec4 c = texture2D(ps_s0, vTex + vec2(ps_uniforms_vec4[0].z * 0.5, 0.0));\n" +
            "    float ndl = 1.0;\n" +
            "    if (dot(vNormal, vNormal) > 0.0)\n" +
            "    {\n" +
            "        ndl = max(dot(normalize(vNormal), -normalize(ps_uniforms_vec4[1].xyz)), 0.0);\n" +
            "        ndl = floor(ndl * 3.0 + 0.5) / 3.0;\n" +
            "    }\n" +
            "    vec3 light = vec3(ps_uniforms_vec4[0].x) + ps_uniforms_vec4[0].y * ndl * ps_uniforms_vec4[2].rgb;\n" +
            "    gl_FragColor = vec4(c.rgb * light, c.a);\n" +
            "}\n";

        const string ShadowVertexShader =
            "#ifdef GL_ES\nprecision highp float;\nprecision mediump int;\n#endif\n" +
            "// VALMELOR cartoon effect, CreateShadowMap vertex shader\n" +
            "uniform vec4 vs_uniforms_vec4[16];\n" +
            "uniform vec4 posFixup;\n" +
            "attribute vec4 vs_v0;\n" +
            "varying vec2 vDepth;\n" +
            "void main()\n" +
            "{\n" +
            "    mat4 world = mat4(vs_uniforms_vec4[0], vs_uniforms_vec4[1], vs_uniforms_vec4[2], vs_uniforms_vec4[3]);\n" +
            "    mat4 lightViewProj = mat4(vs_uniforms_vec4[12], vs_uniforms_vec4[13], vs_uniforms_vec4[14], vs_uniforms_vec4[15]);\n" +
            "    gl_Position = vs_v0 * world * lightViewProj;\n" +
            "    vDepth = gl_Position.zw;\n" +
            "    gl_Position.y = gl_Position.y * posFixup.y;\n" +
            "    gl_Position.xy += posFixup.zw * gl_Position.ww;\n" +
            "    gl_Position.z = gl_Position.z * 2.0 - gl_Position.w;\n" +
            "}\n";

        const string ShadowPixelShader =
            "#ifdef GL_ES\nprecision mediump float;\nprecision mediump int;\n#endif\n" +
            "// VALMELOR cartoon effect, CreateShadowMap pixel shader\n" +
            "varying vec2 vDepth;\n" +
            "void main()\n" +
            "{\n" +
            "    gl_FragColor = vec4(vDepth.x / vDepth.y);\n" +
            "}\n";

        // parameter indices, in the order they are written
        const int World = 0, View = 1, Projection = 2, LightViewProj = 3, LightEnable = 4, Amb = 5,
            EnableTextureScroll = 6, LightDir1 = 7, LightColor1 = 8, Texture = 9;

        public static Effect Create(GraphicsDevice device)
        {
            return new Effect(device, GetBytes());
        }

        internal static byte[] GetBytes()
        {
            MemoryStream body = new MemoryStream();
            BinaryWriter w = new BinaryWriter(body);

            // constant buffers: 0 = vertex stage matrices, 1 = pixel stage lighting
            w.Write(2);
            w.Write("vs_uniforms_vec4");
            w.Write((short)256);
            w.Write(4);
            WriteOffset(w, World, 0);
            WriteOffset(w, View, 64);
            WriteOffset(w, Projection, 128);
            WriteOffset(w, LightViewProj, 192);
            w.Write("ps_uniforms_vec4");
            w.Write((short)48);
            w.Write(5);
            WriteOffset(w, Amb, 0);
            WriteOffset(w, LightEnable, 4);
            WriteOffset(w, EnableTextureScroll, 8);
            WriteOffset(w, LightDir1, 16);
            WriteOffset(w, LightColor1, 32);

            // shaders: 0 lit VS, 1 lit PS, 2 shadow VS, 3 shadow PS
            w.Write(4);
            WriteShader(w, true, VertexShader, false, 0, 3);
            WriteShader(w, false, PixelShader, true, 1, 0);
            WriteShader(w, true, ShadowVertexShader, false, 0, 1);
            WriteShader(w, false, ShadowPixelShader, false, -1, 0);

            // parameters
            w.Write(10);
            WriteMatrix(w, "World");
            WriteMatrix(w, "View");
            WriteMatrix(w, "Projection");
            WriteMatrix(w, "LightViewProj");
            WriteParameter(w, EffectParameterClass.Scalar, EffectParameterType.Bool, "lightEnable", 1, 1, new float[] { 1 });
            WriteParameter(w, EffectParameterClass.Scalar, EffectParameterType.Single, "amb", 1, 1, new float[] { 0.4f });
            WriteParameter(w, EffectParameterClass.Scalar, EffectParameterType.Bool, "enableTextureScroll", 1, 1, new float[] { 0 });
            WriteParameter(w, EffectParameterClass.Vector, EffectParameterType.Single, "lightDir1", 1, 3, new float[] { 0, -1, 0 });
            WriteParameter(w, EffectParameterClass.Vector, EffectParameterType.Single, "lightColor1", 1, 4, new float[] { 1, 1, 1, 1 });
            WriteParameter(w, EffectParameterClass.Object, EffectParameterType.Texture2D, "Texture", 0, 0, new float[0]);

            // techniques
            w.Write(2);
            WriteTechnique(w, "DirectionalLight", 0, 1);
            WriteTechnique(w, "CreateShadowMap", 2, 3);
            w.Flush();

            byte[] bodyBytes = body.ToArray();
            MemoryStream file = new MemoryStream();
            BinaryWriter f = new BinaryWriter(file);
            f.Write(Encoding.ASCII.GetBytes("MGFX"));
            f.Write((byte)10);
            f.Write((byte)0);
            f.Write(EffectKey(bodyBytes));
            f.Write(bodyBytes);
            f.Write(Encoding.ASCII.GetBytes("MGFX"));
            f.Flush();
            return file.ToArray();
        }

        static void WriteOffset(BinaryWriter w, int parameter, int offset)
        {
            w.Write(parameter);
            w.Write((ushort)offset);
        }

        static void WriteShader(BinaryWriter w, bool isVertex, string glsl, bool hasSampler, int cbuffer, int attributes)
        {
            byte[] code = Encoding.ASCII.GetBytes(glsl);
            w.Write(isVertex);
            w.Write(code.Length);
            w.Write(code);
            if (hasSampler)
            {
                w.Write((byte)1);
                w.Write((byte)0);     // 2D
                w.Write((byte)0);     // texture slot
                w.Write((byte)0);     // sampler slot
                w.Write(false);       // device sampler state applies
                w.Write("ps_s0");
                w.Write((byte)Texture);
            }
            else
            {
                w.Write((byte)0);
            }
            if (cbuffer < 0)
            {
                w.Write((byte)0);
            }
            else
            {
                w.Write((byte)1);
                w.Write((byte)cbuffer);
            }
            // attributes: position, normal, texture coordinate
            string[] names = { "vs_v0", "vs_v1", "vs_v2" };
            VertexElementUsage[] usages = { VertexElementUsage.Position, VertexElementUsage.Normal, VertexElementUsage.TextureCoordinate };
            w.Write((byte)attributes);
            for (int i = 0; i < attributes; i++)
            {
                w.Write(names[i]);
                w.Write((byte)usages[i]);
                w.Write((byte)0);
                w.Write((short)0);
            }
        }

        static void WriteMatrix(BinaryWriter w, string name)
        {
            WriteParameter(w, EffectParameterClass.Matrix, EffectParameterType.Single, name, 4, 4, new float[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 });
        }

        static void WriteParameter(BinaryWriter w, EffectParameterClass parameterClass, EffectParameterType type, string name, byte rows, byte columns, float[] data)
        {
            w.Write((byte)parameterClass);
            w.Write((byte)type);
            w.Write(name);
            w.Write("");
            w.Write(0);               // annotations
            w.Write(rows);
            w.Write(columns);
            w.Write(0);               // elements
            w.Write(0);               // struct members
            foreach (float value in data)
            {
                w.Write(value);
            }
        }

        static void WriteTechnique(BinaryWriter w, string name, int vertexShader, int pixelShader)
        {
            w.Write(name);
            w.Write(0);
            w.Write(1);
            w.Write("P0");
            w.Write(0);
            w.Write(vertexShader);
            w.Write(pixelShader);
            w.Write(false);           // blend state
            w.Write(false);           // depth-stencil state
            w.Write(false);           // rasterizer state
        }

        // MonoGame's effect key: FNV-1a over the body, then mixed; a content hash, so a changed body is not
        // replaced by a cached effect
        static int EffectKey(byte[] body)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (byte b in body)
                {
                    hash = (hash ^ b) * 16777619;
                }
                hash += hash << 13;
                hash ^= hash >> 7;
                hash += hash << 3;
                hash ^= hash >> 17;
                hash += hash << 5;
                return hash;
            }
        }
    }
}
