/*
 * Gives every screen the same look. Ventana sets a form's scaling, stretched background and
 * centred start. The builders return controls that are already styled and placed, and buttons come
 * with their click handler attached. Etiqueta and Casilla both go through the generic Blanco, so
 * the transparent background, white bold text and auto-size are set in one place. Boton and Salir
 * set their own images instead.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BralaNex.Properties;

namespace BralaNex.UserInterface
{
    /// <summary>
    /// The look the screens share, after DatosEmpresa. The builders do not add the control to the
    /// form nor set its TabIndex: each form does that in its own order.
    /// </summary>
    internal static class Estilo
    {
        /// <summary>
        /// Background, scaling and placement of a screen.
        /// </summary>
        internal static void Ventana(Form ventana)
        {
            // With Font scaling, WinForms compares this 6 by 13 base size with the current font
            // and rescales the fixed pixel positions that every form uses.
            ventana.AutoScaleDimensions = new SizeF(6F, 13F);
            ventana.AutoScaleMode = AutoScaleMode.Font;
            ventana.BackgroundImage = Resources.puestosFondo;
            ventana.BackgroundImageLayout = ImageLayout.Stretch;
            ventana.StartPosition = FormStartPosition.CenterScreen;
        }

        internal static Label Etiqueta(string nombre, string texto, int x, int y)
        {
            return Blanco(new Label(), nombre, texto, x, y);
        }

        internal static CheckBox Casilla(string nombre, string texto, int x, int y)
        {
            return Blanco(new CheckBox(), nombre, texto, x, y);
        }

        internal static Button Boton(string nombre, string texto, int x, int y, int ancho, EventHandler clic)
        {
            var boton = new Button();
            boton.BackgroundImage = Resources.botonMetro112Magenta;
            boton.BackgroundImageLayout = ImageLayout.Stretch;
            boton.Font = Letra();
            boton.ForeColor = Color.White;
            boton.Location = new Point(x, y);
            boton.Name = nombre;
            // Buttons have a fixed height of 55 and the caller's width, and the background image
            // is stretched over that size.
            boton.Size = new Size(ancho, 55);
            boton.Text = texto;
            boton.UseVisualStyleBackColor = true;
            boton.Click += clic;
            return boton;
        }

        internal static Button Salir(ToolTip toolTip, int x, int y, EventHandler clic)
        {
            var boton = new Button();
            boton.BackgroundImage = Resources.salirMetro;
            boton.Location = new Point(x, y);
            boton.Name = "btnSalir";
            boton.Size = new Size(50, 50);
            // The tooltip is registered on the caller's ToolTip, so its lifetime follows that
            // component rather than the button.
            toolTip.SetToolTip(boton, "Salir");
            boton.UseVisualStyleBackColor = true;
            boton.Click += clic;
            return boton;
        }

        /// <summary>
        /// T keeps the concrete type, so Etiqueta and Casilla return a Label or CheckBox without a
        /// cast.
        /// </summary>
        private static T Blanco<T>(T control, string nombre, string texto, int x, int y) where T : Control
        {
            control.AutoSize = true;
            control.BackColor = Color.Transparent;
            control.Font = Letra();
            control.ForeColor = Color.White;
            control.Location = new Point(x, y);
            control.Name = nombre;
            control.Text = texto;
            return control;
        }

        private static Font Letra()
        {
            // Each call makes a new Font, so no font instance is shared between controls.
            return new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
        }
    }
}
