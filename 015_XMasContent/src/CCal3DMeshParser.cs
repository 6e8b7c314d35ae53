using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Content.Pipeline;
namespace XMasContent
{
    public class CCal3DMeshParser
    {

        public struct TCalVertex
        {
            //3DCoord value
            public Vector3 position; //Punto del spacio donde estara el vertices
            //3DCoord value
            public Vector3 normal;
            //st coordinates from UV mapping
            public Vector2 tex_coord;
            //Influences, cuantos huesos le afectan y con que peso
            public TInfluence[] influences;
        };

        public struct TPhysicalProperty
        {
            // 0 the weight of the vertex 
            public float weight;
        };

        public struct TSubMesh
        {
            public int material_id;
            public int vertexCount;
            public int faceCount;
            public int lodCount;
            public int springCount;
            public int textureCoordinateCount;
        };

        //Cada uno de los influences de los huesos
        public struct TInfluence
        {
            //Especifica cual de los bones le afecta
            public int boneId;
            //Con cuanto peso
            public float weight;
        };

        public struct TSpring
        {
            public int id0;
            public int id1;
            public float springCoefficient;
            public float idleLength;
        };

        // Nuevo vertexdata vacio, tieen que ser publicos
        public List<TCalVertex> vertices = new List<TCalVertex>();
        public int[] indices;


        private bool isValid(char[] magic)
        {
            return ((magic[0] == 'C') && (magic[1] == 'M') && (magic[2] == 'F') && (magic[3] == 0x00));
        }

        private void loadSubMesh(BinaryReader reader)
        {
            //Cargamos la cabecera del submesh
            TSubMesh subMesh = new TSubMesh();
            subMesh.material_id = reader.ReadInt32();
            subMesh.vertexCount = reader.ReadInt32();
            subMesh.faceCount = reader.ReadInt32();
            subMesh.lodCount = reader.ReadInt32();
            subMesh.springCount = reader.ReadInt32();
            subMesh.textureCoordinateCount = reader.ReadInt32();

            XmasContent.GetInstance().warn("Loading " + subMesh.vertexCount + " vtxs of cmf... Will take some time...\n", false);


            Vector3 min = Vector3.Zero, max = Vector3.Zero;
            int index_add = vertices.Count;
            for (int i = 0; i < subMesh.vertexCount; i++)
            {
                TCalVertex vert = new TCalVertex();

                //Leemos los datos de la posicion y normal de la posicion
                vert.position = XmasContent.GetInstance().readVector3(reader);
                vert.normal = XmasContent.GetInstance().readVector3(reader);
                // Skips two ints in each vertex record; the layout must be consumed exactly or
                // every later read shifts.
                reader.ReadInt32();
                reader.ReadInt32();


                if (i == 0)
                {
                    max = vert.position;
                    min = vert.position;

                }
                else
                {
                    if (vert.position.X > max.X) max.X = vert.position.X;
                    if (vert.position.X < min.X) min.X = vert.position.X;

                    if (vert.position.Y > max.Y) max.Y = vert.position.Y;
                    if (vert.position.Y < min.Y) min.Y = vert.position.Y;

                    if (vert.position.Z > max.Z) max.Z = vert.position.Z;
                    if (vert.position.Z < min.Z) min.Z = vert.position.Z;
                }


                //Cagar todas las coordenadas de la textura
                for (int j = 0; j < subMesh.textureCoordinateCount; j++)
                {

                    Vector2 text_coord = XmasContent.GetInstance().readVector2(reader);
                    // Only the first set is kept; the others are read to advance the stream.
                    if (j == 0) vert.tex_coord = text_coord;
                }


                // Bones
                //Numero de bones
                int nInfluences = reader.ReadInt32();
                // A negative count from a corrupt file throws here.
                vert.influences = new TInfluence[nInfluences];

                //Recorremos cada uno de los bones y cargamos su id y su peso
                for (int j = 0; j < nInfluences; j++)
                {
                    vert.influences[j].boneId = reader.ReadInt32();
                    vert.influences[j].weight = reader.ReadSingle();
                }
                //Weight de la mesh del propio vertice
                if (subMesh.springCount > 0) reader.ReadSingle();

                vertices.Add(vert);
            }
            // Spring records (two ints, two floats) are read only to advance the stream.
            for (int i = 0; i < subMesh.springCount; i++)
            {
                reader.ReadInt32();
                reader.ReadInt32();
                reader.ReadSingle();
                reader.ReadSingle();
            }

            int index = 0;
            //Cargamos las caras y guardamos que indices tienen
            if (indices != null && indices.Length > 0) index = indices.Length;
            Array.Resize(ref indices, index + subMesh.faceCount * 3);

            for (int i = 0; i < subMesh.faceCount; i++)
            {
                // Winding is reversed, storing c, b, a. Indices are offset by index_add, the
                // vertex count before this submesh, e.g. 120 prior vertices make local 0 into 120.
                indices[index + 2] = (index_add + reader.ReadInt32());
                indices[index + 1] = (index_add + reader.ReadInt32());
                indices[index] = (index_add + reader.ReadInt32());
                index += 3;
            }
        }

        /*
         * Loads cmf buffer
         */
        public void load(string filename, ContentImporterContext context)
        {


            //Anuncia que tiene que consultar con esta variable, a parte de acelerar el warning.
            XmasContent.GetInstance().SetContextImporter(context);

            //Opening the buffer to the parser
            FileStream fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read);
            BinaryReader reader = new BinaryReader(fileStream);

            char[] magic = new char[4];
            //Read magic of the file (if it's corrupted, stop.
            magic = reader.ReadChars(4);
            if (isValid(magic))
            {
                int version_file = reader.ReadInt32();
                int nmesh = reader.ReadInt32();
                for (int i = 0; i < nmesh; i++)
                {
                    loadSubMesh(reader);
                }
            }
            else
            {
                throw new System.ArgumentNullException("File: " + filename + ", CMF Version not supported.\n");
            }


            //Closing buffer
            reader.Close();
        }
    }
}
