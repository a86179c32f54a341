using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// Les Windows Forms de Mono veulent un seul fil.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Calderio.Tests
{
	/// <summary>
	/// Mène les fenêtres du programme comme un utilisateur : champs et méthodes privés, menus,
	/// touches, et dialogues modaux joués étape par étape.
	/// </summary>
	static class Pilote
	{
		const BindingFlags Prive = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

		public static T Champ<T>(object o, string nom)
		{
			return (T)o.GetType().GetField(nom, Prive).GetValue(o);
		}

		public static object Appel(object o, string nom, params object[] args)
		{
			try
			{
				return o.GetType().GetMethod(nom, Prive).Invoke(o, args);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}

		public static void Menu(object o, string nom)
		{
			Champ<MenuItem>(o, nom).PerformClick();
		}

		public static void Touche(Form f, string gestionnaire, Keys touche)
		{
			Appel(f, gestionnaire, f, new KeyEventArgs(touche));
		}

		public static void Texte(Form f, string champ, string texte)
		{
			Champ<Control>(f, champ).Text = texte;
		}

		/// <summary>
		/// Lance action ; chaque dialogue modal qui s'ouvre pendant ce temps est passé à l'étape
		/// suivante, hors du tic du minuteur, de sorte qu'une étape peut en ouvrir un autre.
		/// </summary>
		public static void Dialogues(Action action, params Action<Form>[] etapes)
		{
			int n = 0;
			Exception erreur = null;
			ArrayList vus = new ArrayList();
			Timer t = new Timer();
			t.Interval = 50;
			t.Tick += delegate
			{
				foreach (Form f in new ArrayList(Application.OpenForms))
				{
					if (f.Modal && f.Visible && !vus.Contains(f))
					{
						vus.Add(f);
						Action<Form> etape = n < etapes.Length ? etapes[n] : delegate(Form g) { g.Close(); };
						n++;
						f.BeginInvoke((MethodInvoker)delegate
						{
							try
							{
								etape(f);
							}
							catch (Exception e)
							{
								// Une étape qui échoue ferme son dialogue, et l'échec revient au test.
								erreur = erreur ?? e;
								f.Close();
							}
						});
						return;
					}
				}
			};
			t.Start();
			try
			{
				action();
			}
			finally
			{
				t.Stop();
				t.Dispose();
			}
			if (erreur != null)
				throw erreur;
			Assert.Equal(etapes.Length, n);
		}

		/// <summary>
		/// Étape qui lit le texte d'une boîte de message et la ferme.
		/// </summary>
		public static Action<Form> Message(Action<string> lu)
		{
			return delegate(Form f)
			{
				lu(Champ<string>(f, "msgbox_text"));
				f.Close();
			};
		}

		/// <summary>
		/// La fenêtre principale, créée comme Main la crée, et montrée.
		/// </summary>
		public static Form1 Principale()
		{
			File.Delete(Fichier("saisie"));
			Form1 f = new Form1();
			f.Show();
			Application.DoEvents();
			return f;
		}

		public static string Fichier(string nom)
		{
			return Path.Combine(InputMod.InputMod.GetDirectory(), nom);
		}

		public static MyPicturebox Carte(Form1 f)
		{
			return Champ<MyPicturebox>(f, "pictureBox1");
		}

		/// <summary>
		/// Menu > Chercher... de la fenêtre principale, avec une étape sur le dialogue chercher.
		/// </summary>
		public static void Chercher(Form1 f, params Action<Form>[] etapes)
		{
			Dialogues(delegate { Menu(f, "menuItem3"); }, etapes);
		}

		/// <summary>
		/// Étape : saisit les critères et clique Chercher.
		/// </summary>
		public static Action<Form> Saisie(string ville, string cp, string code)
		{
			return delegate(Form d)
			{
				Texte(d, "TbVille", ville);
				Texte(d, "TbCp", cp);
				Texte(d, "TbCode", code);
				Menu(d, "menuItem1");
			};
		}
	}
}
