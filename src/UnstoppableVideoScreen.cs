/*
 * Turns the generic video pop-up into one that loads its own video and shows a fixed promotional
 * message beside it, setting the text and flag before the video is loaded and assigned.
 */
namespace Avatar_Showdown
{
    internal class UnstoppableVideoScreen : VideoPopUp
    {
        public override void LoadContent()
        {
            base.LoadContent();
            Message = "If you'd like to follow the development of\nCalleVo: UNSTOPPABLE, be sure to check out\nour video documentaries at youtube.com/jforcegames\nor go to our blog at jforcegames.example\n\nAnd don't forget this is a work in progress. We have\nsome very big, very exciting announcements coming\nsoon. In other words, you ain't seen nothin' yet.";
            ShowMessage = true;
            Assets.LoadUnstoppableVideo();
            Video = Assets.video_unstoppable;
        }
    }
}
