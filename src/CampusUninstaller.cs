/*
 * Removes the program files, shortcuts and uninstall registry entry while leaving school data in
 * place. Main checks that it runs from the expected per-user folder and asks for confirmation,
 * then stops the bundled PHP, deletes a fixed folder list through DeleteProgramFolder, and removes
 * shortcuts, the launcher and the registry key. Any exception ends the remaining steps with a
 * message.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using System.Windows.Forms;
internal static class CampusUninstaller {
 [STAThread] static void Main(){AppContext.SetSwitch("Switch.System.IO.UseLegacyPathHandling",false);AppContext.SetSwitch("Switch.System.IO.BlockLongPaths",false);
 string root=Path.GetFullPath(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
 string expected=Path.GetFullPath(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),"Drarazo","CampusOne"));
 // Stops unless the executable sits in the per-user install folder, because every deleted path is
 // built from root.
 if(!string.Equals(root,expected,StringComparison.OrdinalIgnoreCase)){MessageBox.Show("Unexpected installation folder. Uninstall stopped.","Drarazo CampusOne");return;}
 if(MessageBox.Show("Remove CampusOne program files and Windows shortcuts?\nSchool database, uploaded documents, settings, activation and backups will be retained.","Uninstall Drarazo CampusOne",MessageBoxButtons.YesNo)!=DialogResult.Yes)return;
 // Only php processes running the bundled runtime copy are killed, releasing file locks before
 // deletion; Win32Exception from reading other processes' MainModule is ignored.
 try{foreach(var p in Process.GetProcessesByName("php")){try{if(string.Equals(p.MainModule.FileName,Path.Combine(root,"runtime","php.exe"),StringComparison.OrdinalIgnoreCase)){p.Kill();p.WaitForExit();}}catch(System.ComponentModel.Win32Exception){}}
 string[] folders={"runtime","app\\vendor","app\\resources","app\\public","app\\app","app\\config","app\\routes","app\\bootstrap"};
 // Appending the separator keeps a sibling such as "CampusOneOld" from passing the under-root
 // check.
 foreach(string d in folders){string f=Path.GetFullPath(Path.Combine(root,d));if(!f.StartsWith(root+Path.DirectorySeparatorChar,StringComparison.OrdinalIgnoreCase))throw new IOException("Unsafe uninstall path.");if(Directory.Exists(f))DeleteProgramFolder(f,root);}
 string desktop=Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory),"Drarazo CampusOne.lnk");if(File.Exists(desktop))File.Delete(desktop);
 string menu=Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Programs),"Drarazo CampusOne","Drarazo CampusOne.lnk");if(File.Exists(menu))File.Delete(menu);
 string exe=Path.Combine(root,"CampusOne.exe");if(File.Exists(exe))File.Delete(exe);
 // The false argument means an already-missing key raises no exception.
 Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\DrarazoCampusOne",false);
 MessageBox.Show("Program removed. School data retained at:\n"+root+"\nReinstall to use the existing data again.","Drarazo CampusOne");
 }catch(Exception e){MessageBox.Show(e.Message+"\nYour school data has been retained.","Uninstall needs attention");}}
 /// <summary>
 /// Deletes files, then subfolders recursively, then the emptied folder; a reparse point is removed
 /// itself without following it.
 /// </summary>
 private static void DeleteProgramFolder(string folder,string root){string full=Path.GetFullPath(folder);if(!full.StartsWith(root+Path.DirectorySeparatorChar,StringComparison.OrdinalIgnoreCase))throw new IOException("Unsafe uninstall path.");if((File.GetAttributes(full)&FileAttributes.ReparsePoint)!=0){Directory.Delete(full,false);return;}foreach(string f in Directory.GetFiles(full))File.Delete(f);foreach(string d in Directory.GetDirectories(full))DeleteProgramFolder(d,root);Directory.Delete(full,false);}
}
