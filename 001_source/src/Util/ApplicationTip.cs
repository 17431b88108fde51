namespace VeldaTia.Util {
    #region imports
    using NLog;
    #endregion

    /// <summary>
    /// Contains title and content text for an application tip.
    /// </summary>
    public class ApplicationTip {
        static Logger g_logger = LogManager.GetLogger(typeof(ApplicationTip).FullName);

        /// <summary>
        /// Title
        /// </summary>
        private string m_title;

        /// <summary>
        /// Content
        /// </summary>
        private string m_content;


        /// <summary>
        /// Creates a new <see cref="ApplicationTip"/> instance.
        /// </summary>
        public ApplicationTip() {
        }

        /// <summary>
        /// Creates a new <see cref="ApplicationTip"/> instance.
        /// </summary>
        /// <param name="title">tip title</param>
        /// <param name="content">tip content</param>
        public ApplicationTip(string title, string content) {
            // No validation: null title or content is stored as given.
            this.Title = title;
            this.Content = content;
        }

        /// <summary>
        /// The title of the tip
        /// </summary>
        public string Title {
            get { return this.m_title; }
            set { this.m_title = value; }
        }
        
        /// <summary>
        /// The content of the tip.
        /// </summary>
        public string Content {
            get { return this.m_content; }
            set { this.m_content = value; }
        }
        public override string ToString() {
            // Null values print as empty. Content is unquoted, e.g.
            // "VeldaTia.Util.ApplicationTip[Title='x'][Content=y]".
            return base.ToString() + "[Title='" + this.Title + "'][Content=" + this.Content + "]";
        }
    }
}
