using System.ComponentModel;
using System.Windows.Forms;

namespace AnimationControls
{
    partial class XMasSlider : UserControl
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private IContainer components;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // XMasSlider
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Name = "XMasSlider";
            this.Size = new System.Drawing.Size(132, 25);
            this.Load += new System.EventHandler(this.XMasSlider_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.XMasSlider_Paint);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
