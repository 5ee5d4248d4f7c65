// Stand-in for the host's project model: a project is a folder and its items are the folder's
// files. The members that nothing calls throw NotImplementedException.
using System;
using System.Collections;
using System.IO;
using EnvDTE;

namespace VisualStudio
{
    /// <summary>
    /// FullName here is the project folder with any trailing separator trimmed, while EnvDTE's
    /// Project.FullName is the path of the project file; Name, item paths and the host's file
    /// listing are all built from this folder.
    /// </summary>
    public class VsProject : Project
    {
        public VsProject(string folder)
        {
            FullName = System.IO.Path.GetFullPath(folder).TrimEnd(System.IO.Path.DirectorySeparatorChar);
        }

        public string Name { get => System.IO.Path.GetFileName(FullName); set => throw new NotImplementedException(); }

        public ProjectItems ProjectItems => new VsProjectItems(this);

        public string FullName { get; }

        public string FileName => throw new NotImplementedException();
        public bool IsDirty { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public Projects Collection => throw new NotImplementedException();
        public DTE DTE => throw new NotImplementedException();
        public string Kind => throw new NotImplementedException();
        public Properties Properties => throw new NotImplementedException();
        public string UniqueName => throw new NotImplementedException();
        public object Object => throw new NotImplementedException();
        public object get_Extender(string ExtenderName) => throw new NotImplementedException();
        public object ExtenderNames => throw new NotImplementedException();
        public string ExtenderCATID => throw new NotImplementedException();
        public bool Saved { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public ConfigurationManager ConfigurationManager => throw new NotImplementedException();
        public Globals Globals => throw new NotImplementedException();
        public ProjectItem ParentProjectItem => throw new NotImplementedException();
        public CodeModel CodeModel => throw new NotImplementedException();
        public void SaveAs(string NewFileName) => throw new NotImplementedException();
        public void Save(string FileName) => throw new NotImplementedException();
        public void Delete() => throw new NotImplementedException();
    }

    public class VsProjectItems : ProjectItems
    {
        public VsProjectItems(Project project)
        {
            ContainingProject = project;
        }

        public Project ContainingProject { get; }

        /// <summary>
        /// Copies the file into the project under the given name.
        /// </summary>
        public ProjectItem AddFromTemplate(string FileName, string Name)
        {
            string path = System.IO.Path.Combine(ContainingProject.FullName, Name);
            // The template is only copied into the folder under Name and no collection records it,
            // unlike EnvDTE, where the new item joins the project's ProjectItems; Count, Item and
            // enumeration therefore stay unimplemented.
            File.Copy(FileName, path);
            return new VsProjectItem(ContainingProject, path);
        }

        public object Parent => throw new NotImplementedException();
        public int Count => throw new NotImplementedException();
        public DTE DTE => throw new NotImplementedException();
        public string Kind => throw new NotImplementedException();
        public ProjectItem Item(object index) => throw new NotImplementedException();
        public IEnumerator GetEnumerator() => throw new NotImplementedException();
        public ProjectItem AddFromFile(string FileName) => throw new NotImplementedException();
        public ProjectItem AddFromDirectory(string Directory) => throw new NotImplementedException();
        public ProjectItem AddFolder(string Name, string Kind) => throw new NotImplementedException();
        public ProjectItem AddFromFileCopy(string FilePath) => throw new NotImplementedException();
    }

    public class VsProjectItem : ProjectItem
    {
        private readonly string _path;

        public VsProjectItem(Project project, string path)
        {
            ContainingProject = project;
            _path = path;
        }

        /// <summary>
        /// The item's file; the index is 1-based.
        /// </summary>
        public string get_FileNames(short index)
        {
            if (index != 1)
                throw new ArgumentOutOfRangeException(nameof(index));
            return _path;
        }

        public string Name { get => System.IO.Path.GetFileName(_path); set => throw new NotImplementedException(); }

        /// <summary>
        /// Each read gives a new document that is tied to no file, whether or not Open was called,
        /// while an EnvDTE item's document belongs to its open file.
        /// </summary>
        public Document Document => new VsDocument();

        public Project ContainingProject { get; }

        /// <summary>
        /// ViewKind is ignored and nothing is opened, unlike EnvDTE's ProjectItem.Open, which opens
        /// the item in the given view; the window returned only accepts Activate.
        /// </summary>
        public Window Open(string ViewKind) => new VsWindow();

        public bool IsDirty { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public short FileCount => throw new NotImplementedException();
        public ProjectItems Collection => throw new NotImplementedException();
        public Properties Properties => throw new NotImplementedException();
        public DTE DTE => throw new NotImplementedException();
        public string Kind => throw new NotImplementedException();
        public ProjectItems ProjectItems => throw new NotImplementedException();
        public bool get_IsOpen(string ViewKind) => throw new NotImplementedException();
        public object Object => throw new NotImplementedException();
        public object get_Extender(string ExtenderName) => throw new NotImplementedException();
        public object ExtenderNames => throw new NotImplementedException();
        public string ExtenderCATID => throw new NotImplementedException();
        public bool Saved { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public ConfigurationManager ConfigurationManager => throw new NotImplementedException();
        public FileCodeModel FileCodeModel => throw new NotImplementedException();
        public Project SubProject => throw new NotImplementedException();
        public bool SaveAs(string NewFileName) => throw new NotImplementedException();
        public void Remove() => throw new NotImplementedException();
        public void ExpandView() => throw new NotImplementedException();
        public void Save(string FileName) => throw new NotImplementedException();
        public void Delete() => throw new NotImplementedException();
    }

    public class VsWindow : Window
    {
        /// <summary>
        /// Empty body: no window gets focus, whereas EnvDTE's Window.Activate moves the focus to
        /// the window.
        /// </summary>
        public void Activate()
        {
        }

        public Windows Collection => throw new NotImplementedException();
        public bool Visible { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public int Left { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public int Top { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public int Width { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public int Height { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public vsWindowState WindowState { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public vsWindowType Type => throw new NotImplementedException();
        public LinkedWindows LinkedWindows => throw new NotImplementedException();
        public Window LinkedWindowFrame => throw new NotImplementedException();
        public IntPtr HWnd => throw new NotImplementedException();
        public string Kind => throw new NotImplementedException();
        public string ObjectKind => throw new NotImplementedException();
        public object Object => throw new NotImplementedException();
        public object get_DocumentData(string bstrWhichData) => throw new NotImplementedException();
        public ProjectItem ProjectItem => throw new NotImplementedException();
        public Project Project => throw new NotImplementedException();
        public DTE DTE => throw new NotImplementedException();
        public Document Document => throw new NotImplementedException();
        public object Selection => throw new NotImplementedException();
        public bool Linkable { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public string Caption { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public bool IsFloating { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public bool AutoHides { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public ContextAttributes ContextAttributes => throw new NotImplementedException();
        public void SetFocus() => throw new NotImplementedException();
        public void SetKind(vsWindowType eKind) => throw new NotImplementedException();
        public void Detach() => throw new NotImplementedException();
        public void Attach(IntPtr lWindowHandle) => throw new NotImplementedException();
        public void Close(vsSaveChanges SaveChanges) => throw new NotImplementedException();
        public void SetSelectionContainer(ref object[] Objects) => throw new NotImplementedException();
        public void SetTabPicture(object Picture) => throw new NotImplementedException();
    }

    /// <summary>
    /// Save ignores its file name, writes nothing and reports success every time, unlike EnvDTE's
    /// Document.Save, which writes the document to disk and can report failure or cancellation.
    /// </summary>
    public class VsDocument : Document
    {
        /// <summary>
        /// The item's file is already on disk.
        /// </summary>
        public vsSaveStatus Save(string FileName) => vsSaveStatus.vsSaveSucceeded;

        public DTE DTE => throw new NotImplementedException();
        public string Kind => throw new NotImplementedException();
        public Documents Collection => throw new NotImplementedException();
        public Window ActiveWindow => throw new NotImplementedException();
        public string FullName => throw new NotImplementedException();
        public string Name => throw new NotImplementedException();
        public string Path => throw new NotImplementedException();
        public bool ReadOnly { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public bool Saved { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public Windows Windows => throw new NotImplementedException();
        public ProjectItem ProjectItem => throw new NotImplementedException();
        public object Selection => throw new NotImplementedException();
        public object get_Extender(string ExtenderName) => throw new NotImplementedException();
        public object ExtenderNames => throw new NotImplementedException();
        public string ExtenderCATID => throw new NotImplementedException();
        public int IndentSize => throw new NotImplementedException();
        public string Language { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public int TabSize => throw new NotImplementedException();
        public string Type => throw new NotImplementedException();
        public void Activate() => throw new NotImplementedException();
        public void Close(vsSaveChanges Save) => throw new NotImplementedException();
        public Window NewWindow() => throw new NotImplementedException();
        public bool Redo() => throw new NotImplementedException();
        public bool Undo() => throw new NotImplementedException();
        public object Object(string ModelKind) => throw new NotImplementedException();
        public void PrintOut() => throw new NotImplementedException();
        public void ClearBookmarks() => throw new NotImplementedException();
        public bool MarkText(string Pattern, int Flags) => throw new NotImplementedException();
        public bool ReplaceText(string FindText, string ReplaceText, int Flags) => throw new NotImplementedException();
    }
}
