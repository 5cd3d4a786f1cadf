/*
 * Static helpers that read and write named files in the application's isolated storage.
 * LoadFromFile hands back an open stream, first writing an initial table from
 * DatastoreDB.CreateTable through SaveFile when the file is missing. LoadFile reads a whole file
 * as text, and SaveFile and both SaveToFile overloads replace a file's contents by opening it with
 * FileMode.Create. GetFileNames lists the stored files whose names start with "ProductImage".
 * Several methods swallow IsolatedStorageException and return a fallback: LoadFromFile returns
 * null, LoadFile returns "0", and GetFileNames returns whatever it collected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.IO.IsolatedStorage;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace CosmeticCase.Infrastructure
{
     public static class Persist
    {
        /// <summary>
        /// The caller owns the returned stream and must dispose it. The result is null when an
        /// IsolatedStorageException occurs.
        /// </summary>
        public static IsolatedStorageFileStream LoadFromFile(string fileName)
        {

            IsolatedStorageFileStream isoStrm = null;
            try
            {
                IsolatedStorageFile isoFile = IsolatedStorageFile.GetUserStoreForApplication();

                // Creating the missing file first lets the FileMode.Open below succeed on first
                // use.
                if (!isoFile.FileExists(fileName))
                {
                    // The new file starts with the document built for this name rather than empty.
                    XDocument doc = DatastoreDB.CreateTable(fileName); 

                    SaveFile(doc, fileName); 
                }

                isoStrm = new IsolatedStorageFileStream(fileName, FileMode.Open, isoFile);

            }
            catch (IsolatedStorageException e1)
            {
                // The exception is discarded, so isoStrm stays null and null is returned.
                e1.ToString();
            }


            return isoStrm;
        }


        /// <summary>
        /// The nested using blocks close the reader, then the stream, then the store once ReadToEnd
        /// has returned the text.
        /// </summary>
        public static string LoadFile(string fileName)
        {
            try
            {
                using (IsolatedStorageFile isoFile = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    using (IsolatedStorageFileStream isoStream = new IsolatedStorageFileStream(fileName, FileMode.Open, isoFile))
                    {
                        using (StreamReader reader = new StreamReader(isoStream))
                        {
                            return reader.ReadToEnd();
                        }
                    }
                }
            }
            catch (IsolatedStorageException)
            {
                // On an isolated storage failure, callers get the literal text "0" in place of the
                // file contents.
                return "0";
                 
            }
        }

        public static List<string> GetFileNames()
        {

            string[] fileNames = null;
            List<string> productImageFileList = new List<string>(); 

            try
            {
                IsolatedStorageFile isoFile = IsolatedStorageFile.GetUserStoreForApplication();
                // The wildcard limits the listing to names starting with "ProductImage", and the
                // Contains check below keeps only names that include that text.
                fileNames = isoFile.GetFileNames("ProductImage*");
                for (int i = 0; i < fileNames.Length; i++)
                {
                    if (fileNames[i].Contains("ProductImage"))
                    {
                        productImageFileList.Add(fileNames[i]);
                    }
                }
                isoFile.Dispose();

            }
            catch (IsolatedStorageException e2)
            {
                e2.ToString();
            }
            // After a caught exception, the list holds the names added before the failure, which
            // may be none.
            return productImageFileList;

        }


        /// <summary>
        /// Deletes without checking FileExist first.
        /// </summary>
        public static void DeleteFile(string fileName)
        {
            IsolatedStorageFile isoFile = IsolatedStorageFile.GetUserStoreForApplication();
            isoFile.DeleteFile(fileName);
        }

        /// <summary>
        /// FileMode.Create truncates any existing file, so the document fully replaces the old
        /// table. The writer and stream are closed even if Save throws.
        /// </summary>
        public static void SaveFile(XDocument doc, string fileName)
        {
            IsolatedStorageFile isoFile = IsolatedStorageFile.GetUserStoreForApplication();

            IsolatedStorageFileStream stream = new IsolatedStorageFileStream(fileName, FileMode.Create, isoFile);
            StreamWriter streamWriter = new StreamWriter(stream);
            try
            {
                doc.Save(streamWriter);
            }
            finally
            {
                streamWriter.Close();
                stream.Dispose();                   
            }
        }


        /// <summary>
        /// FileMode.Create replaces any existing file. Disposing the writer first flushes its
        /// buffered text into the stream before the stream and store close.
        /// </summary>
        public static void SaveToFile(string content, string fileName)
        {
            using (IsolatedStorageFile isoFile = IsolatedStorageFile.GetUserStoreForApplication())
            {
                using (IsolatedStorageFileStream isoStream = new IsolatedStorageFileStream(fileName, FileMode.Create, isoFile))
                {
                    using (StreamWriter writer = new StreamWriter(isoStream))
                    {
                        writer.Write(content);
                    }
                }
            }
        }

        /// <summary>
        /// The element is saved straight to the stream, and FileMode.Create means the old file
        /// content is fully replaced.
        /// </summary>
        public static void SaveToFile(XElement doc, string fileName)
        {
            using (IsolatedStorageFile isoFile = IsolatedStorageFile.GetUserStoreForApplication())
            {
                using (IsolatedStorageFileStream isoStream = new IsolatedStorageFileStream(fileName, FileMode.Create, isoFile))
                {
                    doc.Save(isoStream);
                }
            }
        }


        public static bool FileExist(string fileName)
        {
            IsolatedStorageFile isoFile = IsolatedStorageFile.GetUserStoreForApplication();
            return isoFile.FileExists(fileName);
        }
    }
    
}
