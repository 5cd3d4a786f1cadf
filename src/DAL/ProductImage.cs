/*
 * Holds an image file name and an optional WriteableBitmap for a product, with constructors for
 * neither, the name only, or both. FileName is stored as given but read back trimmed, so the
 * default empty string reads as empty and a null name must not be assigned.
 */
using System.Windows.Media.Imaging;

namespace CosmeticCase.DAL
{
    public class ProductImage
    {
        private WriteableBitmap imageFile;
        private string fileName = "";

        public ProductImage()
        {
        }
        public ProductImage(string fileName)
        {
            this.fileName = fileName;
        }

        public ProductImage(string fileName, WriteableBitmap imageFile)
        {
            this.imageFile = imageFile;
            this.fileName = fileName;
        }

        public WriteableBitmap ImageFile
        {
            get
            {
                return this.imageFile;
            }
            set
            {
                this.imageFile = value;
            }
        }

        public string FileName
        {
            get
            {
                return this.fileName.Trim();
            }
            set
            {
                this.fileName = value;
            }
        }
    }
}
