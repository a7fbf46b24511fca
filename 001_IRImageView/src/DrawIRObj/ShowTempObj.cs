/*
 * Carries a mouse temperature text and its image-pixel drawing position.
 */
namespace IRImageView.DrawIRObj
{
    public class ShowTempObj 
    {
       public string MouseTemp { get; set; }

        public float MouseX { get; set; }

        public float MouseY { get; set; }
    }
}
