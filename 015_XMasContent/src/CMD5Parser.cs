using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Microsoft.Xna.Framework;
using System.Globalization;
namespace XMasContent
{
    /**
     * Clase que se encarga de parsear ficheros de texto que conformen el formato MD5 (.md5mesh y .md5anim)
     */
    public class CMD5Parser
    {
        //Estructura de cada elemento leido
        private class SElements
        {
            public enum TElementType
            { STRING_VALUE, NUMERIC_VALUE, VECTOR2_VALUE, VECTOR3_VALUE,EMPTY_VALUE}
            public string value_str;
            public float value_num;
            public Vector2 value_vec2;
            public Vector3 value_vec3;
            public TElementType value_type ;
        }
        //Estructura de una etiqueta
        private class SKeyParse
        {
            public string key_name;
            public int seek_elem;
            public List<SElements> elements;
           
        }
        //Buffer donde se leera el fichero de texto
        private string[] buffer;
        //Lista de claves
        private List<SKeyParse> keys_list = new List<SKeyParse>();
        //Avance del Buffer
        private int seek_buffer = 0;
        //Avance de la lista de claves
        private int seek = -1;


        /**
         * Constructor de la clase
         */
        public CMD5Parser(string filename)
        {
            // Splitting on each delimiter separately leaves an empty token between any two
            // adjacent delimiters, so "\r\n" yields one empty entry; parserComment relies on those
            // empty tokens to find line ends.
            char[] delimiterChars = { ' ', '\r', '\n', '\t' };
            StreamReader file = new StreamReader(filename);

            //Al contenido lo separa por las separacion de la linea \r\n, o por un espacio y lo mete en buffer
            string file_chars = file.ReadToEnd();
            buffer= file_chars.Split(delimiterChars);
            file.Close();
            //A parsear se ha dicho !
            while (seek_buffer < buffer.Length)
            {
                // Empty tokens come from consecutive delimiters and are skipped one at a time.
                if (buffer[seek_buffer].Length > 0)
                {
                    //Comentario '/'
                    if (buffer[seek_buffer][0] == '/') parserComment();
                    //Texto '"'
                    else if (buffer[seek_buffer][0] == '"') parserString();
                    //Numero
                    else if (Char.IsNumber(buffer[seek_buffer][0]) || buffer[seek_buffer][0]=='-') parserNumeric();
                    //Vector
                    else if (buffer[seek_buffer][0] == '(') parserVector();
                    //Etiqueta
                    else if (Char.IsLetter(buffer[seek_buffer][0])) parserKey();
                    //Se lo salta
                    else seek_buffer++;
                }
                else  seek_buffer++;
            }
        }

        //Parsea comentario
        private void parserComment()
        {
            seek_buffer++;
            // A comment ends at the first empty token, which is what "\r\n" produces; on
            // files with bare "\n" endings the comment runs on until a blank-looking gap.
            while (seek_buffer < buffer.Length && buffer[seek_buffer].Length != 0)
                seek_buffer++;
            // Steps past the empty token that closed the comment.
            seek_buffer += 1;
        }

        //Parsea vectores
        private void parserVector()
        {
            //5 elementos vector2, 7 vector3
            if (buffer[seek_buffer + 3][0] == ')')
            {
                //2d
                Vector2 pos_2d = new Vector2();
                seek_buffer++;
                pos_2d.X = float.Parse(buffer[seek_buffer], CultureInfo.InvariantCulture);
                seek_buffer++;
                pos_2d.Y = float.Parse(buffer[seek_buffer], CultureInfo.InvariantCulture);
                // Skips the last component and the closing ")".
                seek_buffer+=2;
                // Values read before any key are parsed and then dropped.
                int elem = keys_list.Count - 1;
                if (elem >= 0)
                {
                    SElements val = new SElements();
                    val.value_vec2 = pos_2d;
                    val.value_type = SElements.TElementType.VECTOR2_VALUE;
                    keys_list[elem].elements.Add(val);
                }
               
            }
            else
            {
                //3d
                Vector3 pos_3d = new Vector3();
                seek_buffer++;
                pos_3d.X = float.Parse(buffer[seek_buffer], CultureInfo.InvariantCulture);
                seek_buffer++;
                pos_3d.Y = float.Parse(buffer[seek_buffer], CultureInfo.InvariantCulture);
                seek_buffer++;
                pos_3d.Z = float.Parse(buffer[seek_buffer], CultureInfo.InvariantCulture);
                // Skips Z and the closing ")".
                seek_buffer+=2;

                int elem = keys_list.Count - 1;
                if (elem >= 0)
                {
                    SElements val = new SElements();
                    val.value_vec3 = pos_3d;
                    val.value_type = SElements.TElementType.VECTOR3_VALUE;
                    keys_list[elem].elements.Add(val);
                }
            }
        }

        //Parsea numericos
        private void parserNumeric()
        {
            // Values are always attached to the most recent key; with no key yet they are
            // discarded.
            int elem = keys_list.Count - 1;
            if (elem >= 0)
            {
                SElements val = new SElements();
                // Invariant culture so "1.5" parses the same on machines using a comma decimal
                // separator. A token starting with '-' that is not a number throws here.
                val.value_num = float.Parse(buffer[seek_buffer], CultureInfo.InvariantCulture);
                val.value_type = SElements.TElementType.NUMERIC_VALUE;
                keys_list[elem].elements.Add(val);
            }
            seek_buffer++;
        }

        //Parsea key
        private void parserKey()
        {
            SKeyParse keys = new SKeyParse();
            keys.elements = new List<SElements>();
            keys.seek_elem = 0;
            // Keys are stored lowercased; seekToNextKey lowercases its argument too, so lookups
            // ignore case.
            keys.key_name = buffer[seek_buffer].ToLower();
            keys_list.Add(keys);
            seek_buffer++;
        }

        //Parsea string
        private void parserString()
        {
            string texto = "";
            //String corto.
            if (buffer[seek_buffer].Substring(1).IndexOf('"') >=0)
            {
                int elem_len = buffer[seek_buffer].Length;
                // Drops the first and last characters, assuming the token ends exactly at the
                // closing quote.
                texto = buffer[seek_buffer].Substring(1, elem_len - 2);
            }
            else //String largo
            {
                texto = buffer[seek_buffer].Substring(1);
                int seek_buffer_temp = seek_buffer;
                seek_buffer++;
                // Rejoins tokens split on whitespace with single spaces; tabs or repeated spaces
                // inside the string collapse into one space each. With no closing quote this runs
                // past the end of the buffer.
                while (buffer[seek_buffer].IndexOf('"') < 0)
                {
                    texto = texto + " " + buffer[seek_buffer];
                    seek_buffer++;
                }
                int elem_len = buffer[seek_buffer].Length;
                // Keeps the last token up to the closing quote.
                texto = texto + " " + buffer[seek_buffer].Substring(0, buffer[seek_buffer].IndexOf('"'));
            }
            //Añadimos el elemento al final de la lista
            int elem = keys_list.Count - 1;
            if (elem >= 0)
            {
                SElements val = new SElements();
                val.value_str = texto;
                val.value_type = SElements.TElementType.STRING_VALUE;
                keys_list[elem].elements.Add(val);
            }
            seek_buffer++;
        }

        //Se sitúa al inicio del fichero
        public void seekToBegin()
        {
            // Sets the cursor before the first key; use seekToNextKey after resetting, because
            // it increments first, starting from -1 and reaching index 0.
            seek = -1;
        }

        /**
         * Busca el siguiente item de ese nombre si es que lo encuentra
         * @params key_name, nombre de la etiqueta a la que quiere ir
         */
        public void seekToNextKey(string key_name)
        {
            // Starts searching after the current key, so repeated calls walk through every key
            // with that name in file order. When there is no match, seek equals keys_list.Count
            // and the getters return defaults.
            key_name = key_name.ToLower();
            //si no se han encontrado elementos(-1) o si la etiqueta no corresponde
            seek++;
            while(seek < keys_list.Count && keys_list[seek].key_name != key_name)seek++;
        }

        /// <summary>
        /// Each getter reads the current key's next value and advances that key's own cursor, even
        /// when the type does not match, so values must be read in file order.
        /// </summary>
        public Vector3 getVector3()
        {
            Vector3 ret = Vector3.Zero;
            if (seek < keys_list.Count)
            {
                int elem = keys_list[seek].seek_elem;
                if (elem < keys_list[seek].elements.Count)
                {
                    if (keys_list[seek].elements[elem].value_type == CMD5Parser.SElements.TElementType.VECTOR3_VALUE)
                    {
                        ret = keys_list[seek].elements[elem].value_vec3;
                    }
                    else warn("Error!, this elemnt isn't a Vector");
                    // Advances past a mismatched element as well, so one wrong call shifts every
                    // later read.
                    keys_list[seek].seek_elem += 1;
                }
            }
            return ret;
        }

        /**
        * Devuelve el vector de la etiqueta a la que está apuntando
        * @return Vector2, vector de la etiqueta
        */
        public Vector2 getVector2()
        {
            Vector2 ret = Vector2.Zero;
            if (seek < keys_list.Count)
            {
                int elem = keys_list[seek].seek_elem;
                if (elem < keys_list[seek].elements.Count)
                {
                    if (keys_list[seek].elements[elem].value_type == CMD5Parser.SElements.TElementType.VECTOR2_VALUE)
                    {
                        ret = keys_list[seek].elements[elem].value_vec2;
                    }
                    else warn("Error!, this elemnt isn't a Vector");
                    keys_list[seek].seek_elem += 1;
                }
            }
            return ret;
        }

        /**
         * Devuelve el valor numerico de la etiqueta donde se le apunta
         * @return float, valor de la etiqueta
         */
        public float getNumber()
        {
            float ret = 0.0f;
            if (seek < keys_list.Count)
            {
                int elem = keys_list[seek].seek_elem;
                if (elem < keys_list[seek].elements.Count)
                {
                    if (keys_list[seek].elements[elem].value_type == CMD5Parser.SElements.TElementType.NUMERIC_VALUE)
                    {
                        ret = keys_list[seek].elements[elem].value_num;
                    }
                    else warn("Error!, this element isn't a Number");
                    keys_list[seek].seek_elem += 1;
                }
            }
             return ret;
        }

        /**
         * Devuelve el valor string de la etiqueta donde se le apunta
         * @return string, valor de la etiqueta
         */
        public string getString()
        {
            string ret = "";
            if (seek < keys_list.Count)
            {
                int elem = keys_list[seek].seek_elem;
                if (elem < keys_list[seek].elements.Count)
                {
                    if (keys_list[seek].elements[elem].value_type == CMD5Parser.SElements.TElementType.STRING_VALUE)
                    {
                        ret = keys_list[seek].elements[elem].value_str;
                    }
                    else warn("Error!, this element isn't a String");
                    keys_list[seek].seek_elem += 1;
                }

            }
            return ret;
        }

        //Saber si ya no hay mas elems
        public bool isEOFKey()
        {
            // Must be called only after a successful seek; at -1 or past the last key the indexer
            // throws.
            int elem = keys_list[seek].seek_elem;
            if (elem < keys_list[seek].elements.Count)
                return false;
            return true;
        }

        //Warning functions

        private void warn(string error)
        {
        }
    }
}
