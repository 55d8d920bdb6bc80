/*
 * Renders a series of viewport images while stepping a number slider from its minimum to its
 * maximum, saving each image to a folder under a numbered file name. Settings such as folder, file
 * name template, tag template, image size and frame count are loaded from the application settings
 * on construction and written back when an animation starts. StartAnimation sets the slider value,
 * lets pending messages run, then calls CreateFrame, which draws the viewport to a bitmap and can
 * overlay a tag bar showing the frame index and slider value. The two methods share m_iFrameCount
 * and m_currentValue, and Viewport must be assigned before StartAnimation or it throws.
 */
using System;
using Rhino;
using Rhino.IO;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Rhino.DocObjects;
using Rhino.Display;

namespace Grasshopper.Kernel.Special
{
    public class GH_SliderAnimator
    {
        protected GH_NumberSlider m_owner;
        protected RhinoViewport m_viewport;
        protected Size m_resolution = Size.Empty;
        protected string m_folder;
        protected string m_fileTemplate;
        protected string m_tagTemplate;
        protected bool m_drawTagBar;
        protected int m_tFrames;
        protected int m_iFrameCount;
        /// <summary>
        /// Stays NaN until StartAnimation first assigns it; CreateFrame formats it into the tag
        /// text.
        /// </summary>
        protected double m_currentValue = double.NaN;

        public GH_SliderAnimator(GH_NumberSlider nOwner)
        {
            m_owner = nOwner;
            RestoreDefaultSettings();
        }

        public string Folder
        {
            get { return m_folder; }
            set { m_folder = value; }
        }
        public string FileTemplate
        {
            get { return m_fileTemplate; }
            set { m_fileTemplate = value; }
        }
        public bool IsValidFileTemplate(ref string iReason)
        {
            // Formats the template with 0, 1 and 10 and rejects it if any two results match, which
            // catches templates without a frame placeholder; "Frame_{0:00000}.bmp" yields
            // Frame_00000.bmp, Frame_00001.bmp and Frame_00010.bmp, all distinct.
            var name0 = string.Format(m_fileTemplate, 0);
            var name1 = string.Format(m_fileTemplate, 1);
            var name2 = string.Format(m_fileTemplate, 10);

            if ((name0==name1) || (name0==name2) || (name1==name2))
            {
                iReason = "The filename template is invalid." + Environment.NewLine +
                          "You have to include a frame-count format:" + Environment.NewLine +
                          "Name_{0}.bmp";
                return false;
            }
            // The extension test is case-insensitive, so "Name_{0}.PNG" passes.
            if (!m_fileTemplate.ToLowerInvariant().EndsWith(".bmp") && 
                !m_fileTemplate.ToLowerInvariant().EndsWith(".png") && 
                !m_fileTemplate.ToLowerInvariant().EndsWith(".jpg") && 
                !m_fileTemplate.ToLowerInvariant().EndsWith(".jpeg") )
            {
                iReason = "The filename template is invalid." + Environment.NewLine +
                          "You have to specify an image extension:" + Environment.NewLine +
                          "Name_{0}.bmp" + Environment.NewLine +
                          "Name_{0}.png" + Environment.NewLine +
                          "Name_{0}.jpg";
                return false;
            }

            return true;
        }

        public string TagTemplate
        {
            get { return m_tagTemplate; }
            set { m_tagTemplate = value; }
        }
        public bool DrawTag
        {
            get { return m_drawTagBar; }
            set { m_drawTagBar = value; }
        }

        public int FrameCount
        {
            get { return m_tFrames; }
            // Values below 2 are raised to 2.
            set { m_tFrames = Math.Max(value, 2); }
        }
        public int Width
        {
            get { return m_resolution.Width; }
            set { m_resolution.Width = value; }
        }
        public int Height
        {
            get { return m_resolution.Height; }
            set { m_resolution.Height = value; }
        }
        public RhinoViewport Viewport
        {
            get { return m_viewport; }
            set { m_viewport = value; }
        }

        public bool SetupAnimationProperties()
        {
            var form = new Grasshopper.GUI.GH_SliderAnimationSetup();
            form.RegisterAnimator(this);
            Grasshopper.GUI.GH_EtoUtil.CenterFormOnCursor(form, true);
            return form.ShowModal(Instances.EtoDocumentEditor);
        }


        public void StoreSettingsAsDefault()
        {
            Instances.Settings.SetValue("SlAnim:Folder", string.Format("{0}", Folder));
            Instances.Settings.SetValue("SlAnim:FileTemplate", string.Format("{0}", FileTemplate));
            Instances.Settings.SetValue("SlAnim:TagTemplate", string.Format("{0}", TagTemplate));
            Instances.Settings.SetValue("SlAnim:DrawTag", DrawTag);
            Instances.Settings.SetValue("SlAnim:Width", Width);
            Instances.Settings.SetValue("SlAnim:Height", Height);
            Instances.Settings.SetValue("SlAnim:FrameCount", FrameCount);
            // RestoreDefaultSettings reads no Pipeline key, so the viewport has to be assigned
            // separately.
            if (Viewport!=null) Instances.Settings.SetValue("SlAnim:Pipeline", Viewport.Name);
        }
        /// <summary>
        /// Each property takes the given default when no stored value exists; FrameCount goes
        /// through its setter, so a stored value below 2 becomes 2.
        /// </summary>
        public void RestoreDefaultSettings()
        {
            Folder = Instances.Settings.GetValue("SlAnim:Folder", string.Empty);
            FileTemplate = Instances.Settings.GetValue("SlAnim:FileTemplate", "Frame_{0:00000}.bmp");
            TagTemplate = Instances.Settings.GetValue("SlAnim:TagTemplate", "Frame# {0:00000};   Value = {1:0.00##}");
            DrawTag = Instances.Settings.GetValue("SlAnim:DrawTag", false);
            Width = Instances.Settings.GetValue("SlAnim:Width", 640);
            Height = Instances.Settings.GetValue("SlAnim:Height", 480);
            FrameCount = Instances.Settings.GetValue("SlAnim:FrameCount", 100);
        }

        public int StartAnimation()
        {

            // Settings are saved before the checks below, so they persist even when the run then
            // throws.
            StoreSettingsAsDefault();


            #region arg checks
            if (m_fileTemplate == null) throw new Exception("File name mask is not valid");
            if (m_folder == null) throw new Exception("Destination folder path is not valid");
            // A missing folder is created; any failure is rethrown with a generic message.
            if (!Directory.Exists(m_folder))
            {
                try
                {
                    Directory.CreateDirectory(m_folder);
                }
                catch(Exception)
                {
                    throw new Exception("unable to create destination folder");
                }
            }

            if (m_viewport==null) throw new Exception("Pipeline is null, cannot resolve viewport reference");
            if (m_owner == null) throw new Exception("Number slider reference cannot be resolved");
            if(m_tFrames<1) throw new Exception("Insufficient frames for animation");
            #endregion

    

            // Each dimension is raised to at least 100 pixels before rendering.
            m_resolution.Width  = Math.Max(m_resolution.Width,  100);
            m_resolution.Height = Math.Max(m_resolution.Height, 100);


            m_iFrameCount  = 0;
            double dRange = (double)(m_owner.Slider.Maximum - m_owner.Slider.Minimum);
            // With Minimum 0, Maximum 10 and 100 frames, dRange is 10 and dStep is 0.1.
            double dStep = dRange / m_tFrames;
            long t_Start   = DateTime.Now.Ticks;

            m_currentValue = (double)m_owner.Slider.Minimum;
            // The extra half step keeps floating-point drift from dropping the frame at Maximum;
            // with the example step the loop visits 0, 0.1 … 10, that is 101 values including both
            // ends.
            while (m_currentValue <= ((double)m_owner.Slider.Maximum + 0.5 * dStep))
            {
                string msg = string.Format("Generating frame {0} of {1}.    Estimated time left: {2}s", m_iFrameCount, m_tFrames, EstimateTimeLeft(t_Start));
                RhinoApp.CommandPrompt = msg;

                m_owner.Slider.Value = Convert.ToDecimal(m_currentValue);
                // An aborted solution ends the loop early, and the frames saved so far are still
                // counted.
                if (m_owner.OnPingDocument().SolutionState == GH_ProcessStep.Aborted)
                {
                    break;
                }
                // Pending Rhino and Windows messages are processed here so the viewport can update
                // before it is captured.
                RhinoApp.Wait();
                Application.DoEvents();

                Bitmap bFrame = CreateFrame();
                // A failed frame is only logged and m_iFrameCount is not advanced, so saved file
                // names stay consecutive and the returned count equals the files written.
                if (bFrame==null)
                {
                    RhinoApp.WriteLine(string.Format("Frame {0} failed to render to DIB", m_iFrameCount));
                }
                else
                {
                    var name = string.Format(m_fileTemplate, m_iFrameCount);
                    var full = string.Format(Path.Combine(m_folder, name));
                    bFrame.Save(full);
                    RhinoApp.WriteLine(string.Format("Frame {0} saved to disk: {1}", m_iFrameCount, full));

                    m_iFrameCount++;
                    bFrame.Dispose();
                }

                m_currentValue += dStep;
                // dStep is zero when Minimum equals Maximum; without this break m_currentValue
                // would never pass the bound and the loop would not end.
                if (dStep == 0) break;
            }

            RhinoApp.WriteLine(string.Format("Animation saved to disk: {0}{1}", m_folder, Path.DirectorySeparatorChar));
            RhinoApp.CommandPrompt = string.Empty;
            return m_iFrameCount;
        }

        /// <summary>
        /// CreateFrame might return null if drawing was not possible.
        /// </summary>
        public Bitmap CreateFrame()
        {
            
            #region arg checks
            // A null return comes from a missing viewport or a failed draw; StartAnimation logs it
            // and skips the file.
            if (m_viewport == null) return null;
            #endregion
            
      


            Bitmap bFrame = DisplayPipeline.DrawToBitmap(m_viewport, m_resolution.Width, m_resolution.Height);
            #region arg checks
            if (bFrame == null) return null;
            #endregion
            
            
            if (m_drawTagBar)
            {
                // Placeholder {0} receives the frame index and {1} the current slider value.
                string    msg  = string.Format(m_tagTemplate, m_iFrameCount, m_currentValue);
                SizeF     sf   = (SizeF)GH_FontServer.MeasureString(msg, GH_FontServer.Standard);
                // The bar spans the full width with one pixel of overhang each side and sits at
                // the bottom, text height plus 10 pixels tall.
                Rectangle rec  = new Rectangle(-1, Convert.ToInt32(bFrame.Height - sf.Height) - 5, bFrame.Width + 2, Convert.ToInt32(sf.Height) + 10);
                Graphics g     = Graphics.FromImage(bFrame);
                g.SmoothingMode= System.Drawing.Drawing2D.SmoothingMode.None;
                g.TextRenderingHint = Grasshopper.GUI.GH_TextRenderingConstants.GH_CrispText;

                // Alpha 150 makes the white bar semi-transparent so the render shows through.
                SolidBrush sb  = new SolidBrush(Color.FromArgb(150, Color.White));
                g.FillRectangle(sb, rec);
                sb.Dispose();

                
                g.DrawLine(Pens.Black, rec.Left, rec.Y, rec.Right, rec.Y);
                g.DrawString(msg, GH_FontServer.Standard, Brushes.Black, 2, rec.Y + 2);
                g.Dispose();
            }
            return bFrame;
        }

        protected double EstimateTimeLeft(long t_Start)
        {
            long t_now = DateTime.Now.Ticks;

            // Average ticks per frame is elapsed time divided by frames done plus one, which also
            // avoids dividing by zero on the first frame.
            long t_interval = Convert.ToInt64((t_now - t_Start) / (m_iFrameCount + 1));
            TimeSpan span = new TimeSpan(Convert.ToInt64((m_tFrames - m_iFrameCount) * t_interval));

            double seconds = span.TotalSeconds;
            // Scaling by 0.2, rounding, then multiplying by 5 rounds to the nearest 5 seconds,
            // e.g. 37 s becomes 7.4, then 7, then 35.
            seconds *= 0.2;
            seconds = Math.Round(seconds, 0);
            seconds *= 5;
            return seconds;
        }
        protected string BrowseForFolder()
        {
            FolderBrowserDialog saveFrame = new FolderBrowserDialog();


            saveFrame.ShowNewFolderButton = true;
            saveFrame.Description = "Folder for animation output";

            // With no folder set the dialog opens at the Desktop; otherwise it starts at the
            // current folder.
            if (m_folder == null)
                saveFrame.RootFolder = System.Environment.SpecialFolder.Desktop;
            else
                saveFrame.SelectedPath = m_folder;

            DialogResult r = saveFrame.ShowDialog();
            // A cancelled dialog returns null rather than a path.
            if (r != DialogResult.OK) return null;
            return saveFrame.SelectedPath;
        }
        protected Guid BrowseForViewport()
        {
            // No views gives Guid.Empty, and a single view is returned without prompting the user.
            var views = Instances.ActiveRhinoDoc.Views.GetViewList(true,false);
            if (views==null) return Guid.Empty;
            if (views.Length == 1) return views[0].MainViewport.Id;

            Rhino.Input.Custom.GetOption get = new Rhino.Input.Custom.GetOption();
            get.SetCommandPrompt("Viewport to animate");
            foreach (var view in views)
            {
                get.AddOption(view.MainViewport.Name);
            }


            if (get.Get() != Rhino.Input.GetResult.Option) return Guid.Empty;
            foreach (var view in views)
            {
                // Options are listed by viewport name and matched back by the chosen option's
                // English name; no match or a cancelled prompt gives Guid.Empty.
                if (view.MainViewport.Name == get.Option().EnglishName) return view.MainViewport.Id;
            }

            return Guid.Empty;

        }
    }
}
