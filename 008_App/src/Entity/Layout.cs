/*
 * Defines the two layout positions, left upper and left lower.
 */
using SystemF = System.Windows.Forms;

namespace App.Entity
{
    public enum Layout { LeftUpper, LeftLower }
}
