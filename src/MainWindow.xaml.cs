/*
 * Builds the main window from four semicolon-separated data tables and fills its selection boxes
 * from them. The constructor loads every table through TabelleLesen before any loop reads from it,
 * because the class and grade lists come from those tables. The tables, counters and string fields
 * are shared state that the window's other members read and update.
 */
using System;
using System.Collections.Generic; // List
using System.Collections.ObjectModel; // ObservableColletion
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Midgard_Lernprogramm_wpf_v1
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        string[,] aKlassen;
		
		string[,] aFähigkeiten;
		string[,] aGruppe;
		
		string [,] aZKlassen; string[,] aZKosten; string[,] aZauber; 
		
		string[,] aAKlassen;
		
		int iZKlassen, iSFLernkosten, iSTrainingskosten, iSGold, iFGold, iGoldmax, iSLETage, 
			iSTETage, iSTE, iElfKosten, 
			iFPP, iFzPP, iZPP, 
			iZLernkosten, iZGold, iZslGold, iZLE, 
			iID, iLSumGold, iLSumErfahrung, iLSumTage,iLIndex;
		string sAttribut, sMindWert;
		string [] sNZauber;
		
		int iRZauber; // next slot of sNZauber for ZauberNext
		int iSZauber; // aZauber row last found or loaded
		string sZauberspruch, sArt, sStufe, sAPVerbrauch, sZauber, sZauberdauer, sReichweite, sWirkungsziel,
			sWirkungsbereich, sWirkungsdauer, sUrsprung, sTyp, sProzess, sAgens, sReagens, sMaterial_Kosten;
		
		string sFähigkeit, sFWertvon, sFWertbis, sWZauber, sFKlasse, sZKlasse, sAKlasse, sAGrad, sAAusdauer, sAKosten, sAGold,
			sATage, sFRasse, sZRasse, sARasse, sRasse;
		
		bool bKRegel, bKZusatzzauber;
		bool bBeherrschen, bBewegen, bErkennen, bErschaffen, bFormen, bVerändern, bZerstören, bZRolle;
		
		List<Listensatz> dgTabelle = new List<Listensatz>();

        public MainWindow()
        {
            InitializeComponent();

            // File.ReadAllLines throws if a file is missing or unreadable, so the window is not
            // constructed without all four tables.
            aZKlassen = TabelleLesen("ZKlassen.csv");
            aZKosten = TabelleLesen("ZKosten.csv");
            aZauber = TabelleLesen("Zauber.csv");
            aAKlassen = TabelleLesen("AKlassen.csv");
            // This array has one slot per row of aZauber, header row included, so a Zauber.csv of
            // 41 lines gives 41 slots.
            sNZauber = new string[aZauber.GetLength(0)];

            // Starts at 1 to skip the header row, and GetUpperBound(0) is the last row index, so a
            // 5-line file adds 4 names from column 0. An empty file gives an upper bound of -1 and
            // adds nothing.
            for (int iLoop = 1; iLoop <= aZKlassen.GetUpperBound(0); iLoop++)
            {
                cbZKlasse.Items.Add(aZKlassen[iLoop, 0]);
            }
            for (int iLoop = 1; iLoop <= aAKlassen.GetUpperBound(0); iLoop++)
            {
                cbAKlasse.Items.Add(aAKlassen[iLoop, 0]);
            }
            // Fills the grade box with the strings "1" to "30".
            for (int iGrad = 1; iGrad <= 30; iGrad++)
            {
                cbAGrad.Items.Add(Convert.ToString(iGrad));
            }
            // Ausdauer_rechnen treats "" as not chosen yet.
            sAKlasse = "";
            sAGrad = "";
            iID = 1;
            // No row is selected yet.
            iLIndex = -1;
        }

        /// <summary>
        /// Reads a semicolon-separated UTF-8 file from Daten/ beside the program; row 0 is the
        /// header row, short rows are padded with "".
        /// </summary>
        private string[,] TabelleLesen(string sDatei)
        {
            string[] sZeilen = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Daten", sDatei), Encoding.UTF8);
            int iSpalten = 0;
            foreach (string sZeile in sZeilen)
            {
                // Split keeps empty trailing fields, so "a;b;" counts as 3 columns.
                iSpalten = Math.Max(iSpalten, sZeile.Split(';').Length);
            }
            // The widest row sets the column count, so ragged lines still fit one rectangular
            // array. For example, the lines "a;b" and "c;d;e" give 3 columns, and row 0 gets "" in
            // column 2.
            string[,] aTabelle = new string[sZeilen.Length, iSpalten];
            for (int iZeile = 0; iZeile < sZeilen.Length; iZeile++)
            {
                string[] sFelder = sZeilen[iZeile].Split(';');
                for (int iSpalte = 0; iSpalte < iSpalten; iSpalte++)
                {
                    aTabelle[iZeile, iSpalte] = iSpalte < sFelder.Length ? sFelder[iSpalte] : "";
                }
            }
            return aTabelle;
        }
    }
}
