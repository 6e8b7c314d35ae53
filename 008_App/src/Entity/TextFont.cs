using SystemF = System.Windows.Forms;

namespace App.Entity
{
    /// <summary>
    /// Diese Aufzählung enthält alle zur Verfügung stehenden Fonts die benötigt werden um eine System.Windows.Forms.Label mit Hilfe der <see cref="App.Entity.UTConsole"/> zu beschreiben.
    /// </summary>
    public enum TextFont
    {
        /// <summary>
        /// Arial Font
        /// </summary>
        Arial,
        /// <summary>
        /// Courier New Font
        /// </summary>
        Courier,
        /// <summary>
        /// Kootenay Font
        /// </summary>
        Kooten,
        /// <summary>
        /// Lindsey Font
        /// </summary>
        Linds,
        /// <summary>
        /// Miramonte Font
        /// </summary>
        Miramo,
        /// <summary>
        /// Miramonte Font Bold
        /// </summary>
        MiramoB,
        /// <summary>
        /// Segoe UI Font
        /// </summary>
        SegoeUI,
        /// <summary>
        /// Segoe UI Font Bold
        /// </summary>
        SegoeUIB
    }
}
