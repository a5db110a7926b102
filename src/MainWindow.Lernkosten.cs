/*
 * Builds, for the class chosen in cbZKlasse, a sorted list of spell keys from the aZauber table
 * and fills lbZauber from it. When a spell is picked, its columns go into the text boxes and its
 * learning cost and gold are worked out from aZKlassen, aZKosten, iZPP, iElfKosten, the scroll box
 * and the gold slider. The spell state lives in shared fields: TabelleFüllen fills sNZauber and
 * writes each key into column 0 of aZauber, ZauberNext walks sNZauber through iRZauber and sets
 * iSZauber, and the Lesen getters read row iSZauber, so the calls must run in that order. A second
 * part turns an Ausdauer class and Grad into a formula text and fixed costs through aAKlassen.
 * Both parts add rows to dgTabelle and keep the running sums iLSumErfahrung, iLSumGold and
 * iLSumTage in step, and that list can be deleted from, cleared or printed with a sum row.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Midgard_Lernprogramm_wpf_v1
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Finds the class row, then gives each aZauber row whose group is open to that class a
        /// sort key: the process (column 12) or type (column 11), then the type, then the name
        /// (column 1). The key is stored both in the next sNZauber slot and in column 0 of that
        /// aZauber row, which is the link PrüfenZauber checks later. Array.Sort then orders the
        /// keys by group and name, and the "ZZZ" fillers, which compare after every key starting
        /// with the listed words, gather at the end.
        /// </summary>
        public void TabelleFüllen(string sKlasse)
        {
            // Counts the matched rows and is always the next free slot of sNZauber.
            int iWert = 0;
            // Restarts the ZauberNext walk at slot 0 for the new list.
            iRZauber = 0;
            iSZauber = 0;
            // sNZauber is reused, so without this reset the keys of an earlier class would stay in
            // the slots that this class leaves unfilled.
            subZurücksetzenZauber();

            // Search starts at row 1, as row 0 of aZKlassen holds the column headers that
            // LesenZauber compares. If no row matches, iZKlassen stays 0, nothing is filled and
            // the list stays all filler; if several rows match, the last one wins.
            iZKlassen = 0;
            for (int iLoop = 1; iLoop <= aZKlassen.GetUpperBound(0); iLoop++)
            {
                if (sKlasse == aZKlassen[iLoop, 0])
                {
                    iZKlassen = iLoop;
                }
            }
            if (iZKlassen != 0)
            {
                for (int iLoop = 1; iLoop <= aZauber.GetUpperBound(0); iLoop++)
                {
                    // Class columns 2 to 8 open the seven processes of type "Zauber", and columns
                    // 9 to 16 open one other type each; an entry of "0" closes that group. For
                    // example, a class row with "0" in column 3 leaves out every Bewegen spell.
                    if (aZKlassen[iZKlassen, 2] != "0" && aZauber[iLoop, 12] == "Beherrschen" && aZauber[iLoop, 11] == "Zauber" ||
                        aZKlassen[iZKlassen, 3] != "0" && aZauber[iLoop, 12] == "Bewegen" && aZauber[iLoop, 11] == "Zauber" ||
                        aZKlassen[iZKlassen, 4] != "0" && aZauber[iLoop, 12] == "Erkennen" && aZauber[iLoop, 11] == "Zauber" ||
                        aZKlassen[iZKlassen, 5] != "0" && aZauber[iLoop, 12] == "Erschaffen" && aZauber[iLoop, 11] == "Zauber" ||
                        aZKlassen[iZKlassen, 6] != "0" && aZauber[iLoop, 12] == "Formen" && aZauber[iLoop, 11] == "Zauber" ||
                        aZKlassen[iZKlassen, 7] != "0" && aZauber[iLoop, 12] == "Verändern" && aZauber[iLoop, 11] == "Zauber" ||
                        aZKlassen[iZKlassen, 8] != "0" && aZauber[iLoop, 12] == "Zerstören" && aZauber[iLoop, 11] == "Zauber" ||
                        aZKlassen[iZKlassen, 9] != "0" && aZauber[iLoop, 11] == "Wunder" ||
                        aZKlassen[iZKlassen, 10] != "0" && aZauber[iLoop, 11] == "Dweomer" ||
                        aZKlassen[iZKlassen, 11] != "0" && aZauber[iLoop, 11] == "Lieder" ||
                        aZKlassen[iZKlassen, 12] != "0" && aZauber[iLoop, 11] == "Zaubersalze" ||
                        aZKlassen[iZKlassen, 13] != "0" && aZauber[iLoop, 11] == "Runenstäbe" ||
                        aZKlassen[iZKlassen, 14] != "0" && aZauber[iLoop, 11] == "Zaubersiegel" ||
                        aZKlassen[iZKlassen, 15] != "0" && aZauber[iLoop, 11] == "Zauberrunen" ||
                        aZKlassen[iZKlassen, 16] != "0" && aZauber[iLoop, 11] == "Thaumatherapie")
                    {
                        // Plain spells put the process first, so they sort by process, e.g.
                        // "Bewegen" + "Zauber" + name.
                        if (aZauber[iLoop, 11] == "Zauber")
                        {
                            sNZauber[iWert] = aZauber[iLoop, 12] + aZauber[iLoop, 11] + aZauber[iLoop, 1];
                        }
                        // Every other type repeats the type name, e.g. "Wunder" + "Wunder" + name.
                        // ZauberNext rebuilds keys in exactly these shapes, so the two places must
                        // change together.
                        if (aZauber[iLoop, 11] == "Wunder")
                        {
                            sNZauber[iWert] = "Wunder" + aZauber[iLoop, 11] + aZauber[iLoop, 1];
                        }
                        if (aZauber[iLoop, 11] == "Dweomer")
                        {
                            sNZauber[iWert] = "Dweomer" + aZauber[iLoop, 11] + aZauber[iLoop, 1];
                        }
                        if (aZauber[iLoop, 11] == "Lieder")
                        {
                            sNZauber[iWert] = "Lieder" + aZauber[iLoop, 11] + aZauber[iLoop, 1];
                        }
                        if (aZauber[iLoop, 11] == "Zaubersalze")
                        {
                            sNZauber[iWert] = "Zaubersalze" + aZauber[iLoop, 11] + aZauber[iLoop, 1];
                        }
                        if (aZauber[iLoop, 11] == "Runenstäbe")
                        {
                            sNZauber[iWert] = "Runenstäbe" + aZauber[iLoop, 11] + aZauber[iLoop, 1];
                        }
                        if (aZauber[iLoop, 11] == "Zaubersiegel")
                        {
                            sNZauber[iWert] = "Zaubersiegel" + aZauber[iLoop, 11] + aZauber[iLoop, 1];
                        }
                        if (aZauber[iLoop, 11] == "Zauberrunen")
                        {
                            sNZauber[iWert] = "Zauberrunen" + aZauber[iLoop, 11] + aZauber[iLoop, 1];
                        }
                        if (aZauber[iLoop, 11] == "Thaumatherapie")
                        {
                            sNZauber[iWert] = "Thaumatherapie" + aZauber[iLoop, 11] + aZauber[iLoop, 1];
                        }


                        // && binds tighter than ||, so either condition alone hides the row: sm
                        // origin while iElfKosten is not 0, or "Zusatz" in column 16 while
                        // bKZusatzzauber is off. A hidden row still uses up a slot, but it holds
                        // the filler.
                        if (iElfKosten != 0 && aZauber[iLoop, 10] == "sm" ||
                            !bKZusatzzauber && aZauber[iLoop, 16] == "Zusatz" )
                        {
                            sNZauber[iWert] = "ZZZ";
                        }
                        // Column 0 gets the key or the filler; PrüfenZauber turns the filler down,
                        // so a hidden spell cannot be read.
                        aZauber[iLoop, 0] = sNZauber[iWert];
                        iWert++;
                    }
                }
                Array.Sort(sNZauber);
            }
        }

        /// <summary>
        /// Puts the filler "ZZZ" in every slot; the other methods take that value as an empty slot.
        /// </summary>
        private void subZurücksetzenZauber()
        {
            for (int iLoop = 0; iLoop <= sNZauber.GetUpperBound(0); iLoop++)
            {
                sNZauber[iLoop] = "ZZZ"; 
            }
        }

        /// <summary>
        /// Looks at the slot at iRZauber and returns true only when it holds a real key and an
        /// aZauber row with that key is found, leaving the row in iSZauber. iRZauber advances on
        /// every call, whether or not a row was found, so calling it once per slot, as
        /// Zauberliste_Aufbauen does, visits each slot exactly once.
        /// </summary>
        public bool ZauberNext()
        {
            bool bEnde = false;
            if (iRZauber <= sNZauber.GetUpperBound(0))
            {
                if (sNZauber[iRZauber] != "ZZZ")
                {
                    for (int iLoop = 1; iLoop <= aZauber.GetUpperBound(0); iLoop++)
                    {
                        // Rebuilds the row's key in each shape TabelleFüllen uses; the first row
                        // that matches wins, so two rows with the same group, type and name both
                        // give the lower one.
                        if (sNZauber[iRZauber] == aZauber[iLoop, 12] + aZauber[iLoop, 11] + aZauber[iLoop, 1] ||
                            sNZauber[iRZauber] == "Wunder" + aZauber[iLoop, 11] + aZauber[iLoop, 1] ||
                            sNZauber[iRZauber] == "Dweomer" + aZauber[iLoop, 11] + aZauber[iLoop, 1] ||
                            sNZauber[iRZauber] == "Lieder" + aZauber[iLoop, 11] + aZauber[iLoop, 1] ||
                            sNZauber[iRZauber] == "Zaubersalze" + aZauber[iLoop, 11] + aZauber[iLoop, 1] ||
                            sNZauber[iRZauber] == "Runenstäbe" + aZauber[iLoop, 11] + aZauber[iLoop, 1] ||
                            sNZauber[iRZauber] == "Zaubersiegel" + aZauber[iLoop, 11] + aZauber[iLoop, 1] ||
                            sNZauber[iRZauber] == "Zauberrunen" + aZauber[iLoop, 11] + aZauber[iLoop, 1] ||
                            sNZauber[iRZauber] == "Thaumatherapie" + aZauber[iLoop, 11] + aZauber[iLoop, 1])
                        {
                            iSZauber = iLoop;
                            bEnde = true;
                            break;
                        }
                    }
                }
            }
            // Moves on even after a miss, so a filler slot is simply skipped.
            iRZauber++;
            return bEnde;
        }

        /// <summary>
        /// True when the key is in the current sNZauber. The filler "ZZZ" is no key: it matches no
        /// slot, so a hidden spell is not found.
        /// </summary>
        public bool PrüfenZauber(string sNGZauber)
        {
            bool bEnde = false;
            for (int iLoop = 0; iLoop <= sNZauber.GetUpperBound(0); iLoop++)
            {
                if (sNZauber[iLoop] == sNGZauber && sNGZauber != "ZZZ")
                {
                    bEnde = true;
                    break;
                }
            }
            return bEnde;
        }

        
        /// <summary>
        /// Finds the class row and the aZauber row whose "name, Stufe level" text equals the list
        /// entry and whose stored key is in the current list. It copies that row's columns into the
        /// s fields, points iSZauber at it and works out iZLernkosten, iZGold and iGoldmax.
        /// iZKlassen is not cleared first, so a class name that matches no row keeps the row of the
        /// last match.
        /// </summary>
        public void LesenZauber(string sGZauber, string sKlasse)
        {
            for (int iLoop = 1; iLoop <= aZKlassen.GetUpperBound(0); iLoop++)
            {
                if (sKlasse == aZKlassen[iLoop, 0])
                {
                    iZKlassen = iLoop;
                }
            }

            // Cleared first, so if no row or header column matches, the gold slider's maximum
            // becomes 0.
            iGoldmax = 0;
            for (int iLoop = 1; iLoop <= aZauber.GetUpperBound(0); iLoop++)
            {
                // Matches the text Zauberliste_Aufbauen puts in lbZauber: name "N" at level "3"
                // gives "N, Stufe 3".
                if (sGZauber == aZauber[iLoop, 1] + ", Stufe " + aZauber[iLoop, 3])
                {
                    // Only rows whose column-0 key is still in sNZauber pass, so a spell hidden
                    // for this class, race or Zusatz setting yields no data.
                    if (PrüfenZauber(aZauber[iLoop, 0]))
                    {
                        sZauberspruch = aZauber[iLoop, 1];
                        sArt = aZauber[iLoop, 2];
                        sStufe = aZauber[iLoop, 3];
                        sAPVerbrauch = aZauber[iLoop, 4];
                        sZauberdauer = aZauber[iLoop, 5];
                        sReichweite = aZauber[iLoop, 6];
                        sWirkungsziel = aZauber[iLoop, 7];
                        sWirkungsbereich = aZauber[iLoop, 8];
                        sWirkungsdauer = aZauber[iLoop, 9];
                        sUrsprung = aZauber[iLoop, 10];
                        sTyp = aZauber[iLoop, 11];
                        sProzess = aZauber[iLoop, 12];
                        sAgens = aZauber[iLoop, 13];
                        sReagens = aZauber[iLoop, 14];
                        sMaterial_Kosten = aZauber[iLoop, 15];

                        // The parameterless getters below read this row.
                        iSZauber = iLoop;

                        //LE-Kosten
                        iZLE = 0;
                        // Walks the header row of aZKlassen to find the column naming the spell's
                        // group: the process for type "Zauber", the type itself otherwise. Only
                        // that column runs the cost block; if none matches, iZLernkosten and
                        // iZGold keep their values from the spell before.
                        for (int iSpalte = 1; iSpalte <= aZKlassen.GetUpperBound(1); iSpalte++)
                        {
                            //1. sTyp == "Zauber"
                            //   aZauber == aZKlassen.sSpalte
                            //   aZKlassen_iZeile.sSpalte
                            //   iZLernkosten
                            int iWert = 0;
                            if (sTyp == "Zauber" && aZKlassen[0, iSpalte] == sProzess ||
                                sTyp == "Dweomer" && aZKlassen[0, iSpalte] == "Dweomer" ||
                                sTyp == "Wunder" && aZKlassen[0, iSpalte] == "Wunder" ||
                                sTyp == "Zaubersalze" && aZKlassen[0, iSpalte] == "Zaubersalze" ||
                                sTyp == "Runenstäbe" && aZKlassen[0, iSpalte] == "Runenstäbe" ||
                                sTyp == "Zaubersiegel" && aZKlassen[0, iSpalte] == "Zaubersiegel" ||
                                sTyp == "Zauberrunen" && aZKlassen[0, iSpalte] == "Zauberrunen" ||
                                sTyp == "Thaumatherapie" && aZKlassen[0, iSpalte] == "Thaumatherapie" ||
                                sTyp == "Lieder" && aZKlassen[0, iSpalte] == "Lieder")
                            {
                                // Starts from the class's factor for that group in the matched
                                // column.
                                iWert = Convert.ToInt32(aZKlassen[iZKlassen, iSpalte]);
                                int iZStufe = Convert.ToInt32(sStufe);
                                // The level picks the column of row 1 of aZKosten, giving the base
                                // units iZLE; for example, Stufe 3 reads aZKosten[1, 3].
                                iZLE = Convert.ToInt32(aZKosten[1, iZStufe]);

                                //Magier oder Klingenmagier
                                //MZB-Kosten
                                if (sKlasse == "Magier" && sProzess == "Beherrschen" && bBeherrschen ||
                                    sKlasse == "Magier" && sProzess == "Bewegen" && bBewegen ||
                                    sKlasse == "Magier" && sProzess == "Erkennen" && bErkennen ||
                                    sKlasse == "Magier" && sProzess == "Erschaffen" && bErschaffen ||
                                    sKlasse == "Magier" && sProzess == "Formen" && bFormen ||
                                    sKlasse == "Magier" && sProzess == "Verändern" && bVerändern ||
                                    sKlasse == "Magier" && sProzess == "Zerstören" && bZerstören)
                                {
                                    iWert = 30;
                                }
                                if (sKlasse == "Klingenmagier" && sProzess == "Beherrschen" && bBeherrschen ||
                                    sKlasse == "Klingenmagier" && sProzess == "Bewegen" && bBewegen ||
                                    sKlasse == "Klingenmagier" && sProzess == "Erkennen" && bErkennen ||
                                    sKlasse == "Klingenmagier" && sProzess == "Erschaffen" && bErschaffen ||
                                    sKlasse == "Klingenmagier" && sProzess == "Formen" && bFormen ||
                                    sKlasse == "Klingenmagier" && sProzess == "Verändern" && bVerändern ||
                                    sKlasse == "Klingenmagier" && sProzess == "Zerstören" && bZerstören)
                                {
                                    iWert = 45;
                                }
                                // These types hide the scroll box and uncheck it; the other groups
                                // show it again.
                                if (sTyp == "Zaubersalze" && aZKlassen[0, iSpalte] == "Zaubersalze" ||
                                    sTyp == "Runenstäbe" && aZKlassen[0, iSpalte] == "Runenstäbe" ||
                                    sTyp == "Zaubersiegel" && aZKlassen[0, iSpalte] == "Zaubersiegel" ||
                                    sTyp == "Zauberrunen" && aZKlassen[0, iSpalte] == "Zauberrunen" ||
                                    sTyp == "Thaumatherapie" && aZKlassen[0, iSpalte] == "Thaumatherapie" ||
                                    sTyp == "Lieder" && aZKlassen[0, iSpalte] == "Lieder")
                                {
                                    cbZRolle.Visibility = Visibility.Hidden;
                                    cbZRolle.IsChecked = false;
                                }
                                else
                                {
                                    cbZRolle.Visibility = Visibility.Visible;
                                }
                                // Units left after iZPP times the factor, plus 10 per unit for an
                                // Elf. For example, factor 30, iZLE 5, iZPP 2 and iElfKosten 10
                                // give 30 * 3 + 3 * 10 = 120, with gold 100 * 3 = 300.
                                iZLernkosten = iWert * (iZLE - iZPP) + (iZLE - iZPP) * iElfKosten;
                                iZGold = 100 * (iZLE - iZPP);
                                // Five gold per cost point, and LesenLernkosten takes one point
                                // per 10 gold, so the slider can take off at most half: 120 gives
                                // a maximum of 600 gold, which is 60 points.
                                iGoldmax = iZLernkosten * 5;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The parameterless getters read row iSZauber, the row ZauberNext or the two-argument
        /// LesenZauber last chose: column 1 is the name, 3 the level, 11 the type and 12 the
        /// process.
        /// </summary>
        public string LesenZauber()
        {
            return aZauber[iSZauber, 1];
        }
        public string LesenStufe()
        {
            return aZauber[iSZauber, 3];
        }
        public string LesenTyp()
        {
            return aZauber[iSZauber, 11];
        }
        public string LesenProzess()
        {
            return aZauber[iSZauber, 12];
        }


        /// <summary>
        /// With a scroll the cost is cut to a third by integer division, and it is written back to
        /// iZLernkosten, so each further call divides again; iGoldmax follows the cut cost. Every
        /// 10 gold of iZslGold saves one point, e.g. 60 with 25 gold gives 58.
        /// </summary>
        public string LesenLernkosten()
        {
            if (bZRolle)
            {
                iZLernkosten = iZLernkosten / 3;
                iGoldmax = iZLernkosten * 5;
            }
            return Convert.ToString(iZLernkosten - iZslGold / 10) ;
        }
        /// <summary>
        /// A scroll fixes the base gold at 20 and overwrites iZGold; the slider's gold is always
        /// added on top, e.g. 300 + 25 gives 325. Zauber_LesenundAufbauen calls LesenZauber first,
        /// which restores iZGold once the scroll is unchecked.
        /// </summary>
        public string LesenGold()
        {
            if (bZRolle)
            {
                iZGold = 20;
            }
            return Convert.ToString(iZGold + iZslGold);
        }
        /// <summary>
        /// The remaining getters return columns 2, 4 to 10 and 13 to 15 of the same row, in the
        /// order LesenZauber copies them into the s fields.
        /// </summary>
        public string LesenArt()
        {
            return aZauber[iSZauber, 2];
        }
        public string LesenAP()
        {
            return aZauber[iSZauber, 4];
        }

        public string LesenZauberdauer()
        {
            return aZauber[iSZauber, 5];
        }

        public string LesenReichweite()
        {
            return aZauber[iSZauber, 6];
        }

        public string LesenWirkungsziel()
        {
            return aZauber[iSZauber, 7];
        }
        public string LesenWirkungsbereich()
        {
            return aZauber[iSZauber, 8];
        }
        public string LesenWirkungsdauer()
        {
            return aZauber[iSZauber, 9];
        }

        public string LesenUrsprung()
        {
            return aZauber[iSZauber, 10];
        }
        public string LesenAgens()
        {
            return aZauber[iSZauber, 13];
        }

        public string LesenReagens()
        {
            return aZauber[iSZauber, 14];
        }

        public string LesenMaterial()
        {
            return aZauber[iSZauber, 15];
        }

        /// <summary>
        /// Clears the seven process flags, sets the flag of each checked process button and shows
        /// the spell again, so the factor 30 or 45 follows the new choice.
        /// </summary>
        private void rbZMagier_Checked(object sender, RoutedEventArgs e)
        {
            bBeherrschen = false;
            bBewegen = false;
            bErkennen = false;
            bErschaffen = false;
            bFormen = false;
            bVerändern = false;
            bZerstören = false;

            if (rbZBeherrschen.IsChecked == true)
            {
                bBeherrschen = true;
            }
            if (rbZBewegen.IsChecked == true)
            {
                bBewegen = true;
            }
            if (rbZErkennen.IsChecked == true)
            {
                bErkennen = true;
            }
            if (rbZErschaffen.IsChecked == true)
            {
                bErschaffen = true;
            }
            if (rbZFormen.IsChecked == true)
            {
                bFormen = true;
            }
            if (rbZVerändern.IsChecked == true)
            {
                bVerändern = true;
            }
            if (rbZZerstören.IsChecked == true)
            {
                bZerstören = true;
            }

            Zauber_LesenundAufbauen(sWZauber, sZKlasse);
        }

        /// <summary>
        /// Works out the picked spell for the class and shows it; does nothing while no spell or
        /// class is chosen. LesenLernkosten is called once only, as it divides again each call.
        /// </summary>
        private void Zauber_LesenundAufbauen(string sGZauber, string sKlasse)
        {
            if (!String.IsNullOrEmpty(sGZauber) && !String.IsNullOrEmpty(sKlasse))
            {
                // Must run first: it sets iSZauber and the cost fields that every getter below
                // reads.
                LesenZauber(sGZauber, sKlasse);
                tbZZauber.Text = LesenZauber();
                tbZStufe.Text = LesenStufe();
                tbZArt.Text = LesenArt();
                tbZAP.Text = LesenAP();
                tbZZauberdauer.Text = LesenZauberdauer();
                tbZReichweite.Text = LesenReichweite();
                tbZWirkungsziel.Text = LesenWirkungsziel();
                tbZWirkungsbereich.Text = LesenWirkungsbereich();
                tbZWirkungsdauer.Text = LesenWirkungsdauer();
                tbZUrsprung.Text = LesenUrsprung();
                tbZTyp.Text = LesenTyp();
                tbZProzess.Text = LesenProzess();
                tbZAgens.Text = LesenAgens();
                tbZReagens.Text = LesenReagens();
                tbZMaterial.Text = LesenMaterial();
                tbZLernkosten.Text = LesenLernkosten();
                tbZGold.Text = LesenGold();
                // Last: a lower Maximum moves the value and runs this again through
                // slZGold_ValueChanged.
                slZGold.Maximum = iGoldmax;
            }
        }

        /// <summary>
        /// Fills lbZauber with the spells the class may learn, as "name, Stufe level".
        /// </summary>
        private void Zauberliste_Aufbauen()
        {
            // TabelleFüllen resets iRZauber to 0, so the ZauberNext loop below starts at the first
            // slot.
            TabelleFüllen(sZKlasse);
            // The chosen spell is dropped, since it may not be in the new list; clearing the items
            // can raise lbZauber_SelectionChanged with index -1, which that handler ignores.
            sWZauber = "";
            lbZauber.Items.Clear();
            // One ZauberNext call per slot covers all slots; filler slots return false and add
            // nothing.
            for (int iLoop = 0; iLoop <= sNZauber.GetUpperBound(0); iLoop++)
            {
                if (ZauberNext())
                {
                    lbZauber.Items.Add(LesenZauber() + ", Stufe " + LesenStufe());
                }
            }
        }

        /// <summary>
        /// Runs only after the window has loaded and while an item is selected, then rebuilds the
        /// spell list for the new class.
        /// </summary>
        private void cbZKlasse_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsLoaded && cbZKlasse.SelectedIndex != -1)
            {
                sZKlasse = Convert.ToString(cbZKlasse.SelectedItem);
                Zauberliste_Aufbauen();
            }
        }

        private void cbZRasse_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsLoaded && cbZRasse.SelectedIndex != -1)
            {
                sZRasse = Convert.ToString(cbZRasse.SelectedItem);
                // An Elf gets 10 extra per unit in the cost and hides sm-origin spells in
                // TabelleFüllen, so the list is rebuilt.
                if (sZRasse == "Elf")
                {
                    iElfKosten = 10;
                }
                else
                {
                    iElfKosten = 0;
                }
                Zauberliste_Aufbauen();
            }
        }

        private void cbKZusatzzauber_Checked(object sender, RoutedEventArgs e)
        {
            // Zusatz spells are hidden in TabelleFüllen while this is off, so the list is rebuilt.
            bKZusatzzauber = cbKZusatzzauber.IsChecked == true;
            Zauberliste_Aufbauen();
        }

        private void lbZauber_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsLoaded && lbZauber.SelectedIndex != -1)
            {
                // The item text is the "name, Stufe level" string that LesenZauber matches.
                sWZauber = Convert.ToString(lbZauber.SelectedItem);
                Zauber_LesenundAufbauen(sWZauber, sZKlasse);
            }
        }

        private void cbZRolle_Checked(object sender, RoutedEventArgs e)
        {
            // Read by LesenLernkosten and LesenGold when the spell is shown again.
            bZRolle = cbZRolle.IsChecked == true;
            Zauber_LesenundAufbauen(sWZauber, sZKlasse);
        }

        private void tbZPP_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Text that is not a number counts as 0; iZPP comes off iZLE before the factor is
                // applied.
                iZPP = Convert.ToInt32(tbZPP.Text);
            }
            catch
            {
                iZPP = 0;
            }
            Zauber_LesenundAufbauen(sWZauber, sZKlasse);
        }

        private void slZGold_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The slider value is rounded to whole gold; every 10 gold takes one point off the
            // shown cost.
            iZslGold = Convert.ToInt32(slZGold.Value);
            Zauber_LesenundAufbauen(sWZauber, sZKlasse);
        }

        /// <summary>
        /// Adds a row with the next id and the shown spell, cost, gold and days, and adds those
        /// values to the running sums. Detaching and reattaching the source with a refresh makes
        /// the grid redraw the changed list.
        /// </summary>
        private void btZadd_Click(object sender, RoutedEventArgs e)
        {
            //addieren
            dgTabelle.Add(new Listensatz() { dgId = iID++, dgLernen = tbZZauber.Text, dgErfahrung = tbZLernkosten.Text, dgGold = tbZGold.Text, dgTage = tbZTage.Text });
            Summen_addieren(tbZLernkosten.Text, tbZGold.Text, tbZTage.Text);

            dgListe.ItemsSource = null;
            dgListe.Items.Refresh();
            dgListe.ItemsSource = dgTabelle;
            dgListe.Items.Refresh();
        }

        private void cbAGrad_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsLoaded && cbAGrad.SelectedIndex != -1)
            {
                sAGrad = Convert.ToString(cbAGrad.SelectedItem);
                // Clears the four results first; the two-argument overload writes only while
                // sATage is empty, so without this the old result would stay.
                Ausdauer_rechnen();
                Ausdauer_rechnen(sAKlasse, sAGrad);
                Ausdauer_ausgeben();
            }
        }

        private void cbAKlasse_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsLoaded && cbAKlasse.SelectedIndex != -1)
            {
                sAKlasse = Convert.ToString(cbAKlasse.SelectedItem);
                Ausdauer_rechnen();
                Ausdauer_rechnen(sAKlasse, sAGrad);
                Ausdauer_ausgeben();
            }
        }

        private void Ausdauer_ausgeben()
        {
            tbAAusdauer.Text = sAAusdauer;
            tbAKosten.Text = sAKosten;
            tbAGold.Text = sAGold;
            tbATage.Text = sATage;
        }

        private void Ausdauer_rechnen()
        {
            sAAusdauer = "";
            sAKosten = "";
            sAGold = "";
            sATage = "";
        }

        /// <summary>
        /// The parameters hide the fields of the same name. A Grad that is not a 16-bit number
        /// counts as 1. In the class row, it looks at each column from 2 onward; row 0 holds a Grad
        /// limit for that column, and the first column whose limit is above the Grad and whose cell
        /// holds a known code sets the results. For example, Grad 4 with limits 3, 6 and 9 picks
        /// the column with limit 6. A Grad at or above every limit leaves all four results empty.
        /// </summary>
        private void Ausdauer_rechnen(string sAKlasse, string sAGrad)
        {
            if (sAKlasse != "" && sAGrad != "")
            {
                int iAGrad = 1;
                try
                {
                    iAGrad = Convert.ToInt16(sAGrad);
                }
                catch
                {
                    iAGrad = 1;
                }
                                
                for (int iZeile = 0; iZeile <= aAKlassen.GetUpperBound(0); iZeile++)
                {
                    if (sAKlasse == aAKlassen[iZeile, 0])
                    {
                        for (int iSpalte = 2; iSpalte <= aAKlassen.GetUpperBound(1); iSpalte++)
                        {
                            int iAGradGrenze;
                            try
                            {
                                iAGradGrenze = Convert.ToInt16(aAKlassen[0, iSpalte]);
                            }
                            catch
                            {
                                // A header that is not a number gives limit 1, which only a Grad
                                // below 1 passes.
                                iAGradGrenze = 1;
                            }
                            // Once a formula has set sATage, later columns are skipped; a cell
                            // with an unknown code leaves it empty, so the next column is tried.
                            if (iAGrad < iAGradGrenze && sATage == "")
                            {
                                string sFormel = aAKlassen[iZeile, iSpalte];
                                // The first digit is the multiplier F, and the number after "GK"
                                // picks which of the four formulas runs.
                                if (sFormel == "1GK1")
                                {
                                    Ausdauer_Formel1(iAGrad, 1);
                                }
                                if (sFormel == "2GK1")
                                {
                                    Ausdauer_Formel1(iAGrad, 2);
                                }
                                if (sFormel == "3GK1")
                                {
                                    Ausdauer_Formel1(iAGrad, 3);
                                }

                                if (sFormel == "1GK2")
                                {
                                    Ausdauer_Formel2(iAGrad, 1);
                                }
                                if (sFormel == "2GK2")
                                {
                                    Ausdauer_Formel2(iAGrad, 2);
                                }
                                if (sFormel == "3GK2")
                                {
                                    Ausdauer_Formel2(iAGrad, 3);
                                }

                                if (sFormel == "1GK3")
                                {
                                    Ausdauer_Formel3(iAGrad, 1);
                                }
                                if (sFormel == "2GK3")
                                {
                                    Ausdauer_Formel3(iAGrad, 2);
                                }
                                if (sFormel == "3GK3")
                                {
                                    Ausdauer_Formel3(iAGrad, 3);
                                }

                                if (sFormel == "1GK4")
                                {
                                    Ausdauer_Formel4(iAGrad, 1);
                                }
                                if (sFormel == "2GK4")
                                {
                                    Ausdauer_Formel4(iAGrad, 2);
                                }
                                if (sFormel == "3GK4")
                                {
                                    Ausdauer_Formel4(iAGrad, 3);
                                }
                            }
                        }
                    }
                }       
            }
        }


        /// <summary>
        /// Bonus is F times Grad: Grad 4 with F 2 gives "4 * W3 + AusB + 8", with fixed cost 50,
        /// gold 50 and 5 days.
        /// </summary>
        private void Ausdauer_Formel1(int iAGrad, int F)
        {
            sAAusdauer = iAGrad + " * W3 + AusB + " + (F * iAGrad);
            sAKosten = "50";
            sAGold = "50";
            sATage = "5";
        }

        /// <summary>
        /// This formula and the two below add F times 5 instead, e.g. F 3 gives "+ 15"; they differ
        /// only in their fixed cost, gold and days.
        /// </summary>
        private void Ausdauer_Formel2(int iAGrad, int F)
        {
            sAAusdauer = iAGrad + " * W3 + AusB + " + (F * 5);
            sAKosten = "100";
            sAGold = "100";
            sATage = "10";
        }

        private void Ausdauer_Formel3(int iAGrad, int F)
        {
            sAAusdauer = iAGrad + " * W3 + AusB + " + (F * 5);
            sAKosten = "500";
            sAGold = "500";
            sATage = "30";
        }

        private void Ausdauer_Formel4(int iAGrad, int F)
        {
            sAAusdauer = iAGrad + " * W3 + AusB + " + (F * 5);
            sAKosten = "1000";
            sAGold = "1000";
            sATage = "60";
        }

        /// <summary>
        /// Writes the current results to the boxes, then adds a row labelled with the Grad. If
        /// nothing was worked out, the empty texts count as 0 in the sums.
        /// </summary>
        private void btAadd_Click(object sender, RoutedEventArgs e)
        {
            tbAAusdauer.Text = sAAusdauer;
            tbAKosten.Text = sAKosten;
            tbAGold.Text = sAGold;
            tbATage.Text = sATage;

            //addieren
            dgTabelle.Add(new Listensatz() { dgId = iID++, dgLernen = "Ausdauer Grad " + sAGrad, dgErfahrung = tbAKosten.Text, dgGold = tbAGold.Text, dgTage = tbATage.Text });
            Summen_addieren(tbAKosten.Text, tbAGold.Text, tbATage.Text);

            dgListe.ItemsSource = null;
            dgListe.Items.Refresh();
            dgListe.ItemsSource = dgTabelle;
            dgListe.Items.Refresh();
        }

        private void btLdelete_Click(object sender, RoutedEventArgs e)
        {
            dgListe.ItemsSource = null;
            dgListe.Items.Refresh();

            // iLIndex is the row last selected, or -1 when none is: it is cleared after deleting,
            // as the rows below move up, and the bounds check then skips the delete.
            if (iLIndex >= 0 && iLIndex < dgTabelle.Count)
            {
                Listensatz OneLine = dgTabelle[iLIndex];

                // The sums lose this row's stored values, so the totals keep matching the rows
                // that remain.
                Summen_subtrahieren(OneLine.dgErfahrung, OneLine.dgGold, OneLine.dgTage);
                dgTabelle.RemoveAt(iLIndex);
                iLIndex = -1;
            }
            dgListe.ItemsSource = dgTabelle;
            dgListe.Items.Refresh();
        }

        /// <summary>
        /// Empties the list, starts the ids again at 1, zeroes the three sums and blanks their
        /// boxes.
        /// </summary>
        private void btLclear_Click(object sender, RoutedEventArgs e)
        {
            dgListe.ItemsSource = null;
            dgListe.Items.Refresh();

            dgTabelle.Clear();
            iID = 1;
            iLIndex = -1;
            iLSumGold = 0;
            iLSumErfahrung = 0;
            iLSumTage = 0;

            tbLGold.Text = "";
            tbLKosten.Text = "";
            tbLTage.Text = "";
        }

        private void dgListe_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Keeps the last selected row; a later deselection, which gives index -1, leaves the
            // stored index unchanged.
            if (IsLoaded && dgListe.SelectedIndex != -1)
            {
                iLIndex = dgListe.SelectedIndex;
            }
        }

        /// <summary>
        /// Each text that is not a number counts as 0. Each value is added to its running sum and
        /// the box shows the new total; for example "120", "325" and "" add 120 points, 325 gold
        /// and 0 days.
        /// </summary>
        private void Summen_addieren(string Erfahrung, string Gold, string Tage)
        {
            int iTage;
            try
            {
                iTage = Convert.ToInt32(Tage);
            }
            catch
            {
                iTage = 0;
            }

            int iGold;
            try
            {
                iGold = Convert.ToInt32(Gold);
            }
            catch
            {
                iGold = 0;
            }

            int iErfahrung;
            try
            {
                iErfahrung = Convert.ToInt32(Erfahrung);
            }
            catch
            {
                iErfahrung = 0;
            }

            tbLGold.Text = Convert.ToString(iLSumGold += iGold);
            tbLKosten.Text = Convert.ToString(iLSumErfahrung += iErfahrung);
            tbLTage.Text = Convert.ToString(iLSumTage += iTage);
        }

        /// <summary>
        /// Works like Summen_addieren, but takes the values off the running sums.
        /// </summary>
        private void Summen_subtrahieren(string Erfahrung, string Gold, string Tage)
        {
            int iTage;
            try
            {
                iTage = Convert.ToInt32(Tage);
            }
            catch
            {
                iTage = 0;
            }

            int iGold;
            try
            {
                iGold = Convert.ToInt32(Gold);
            }
            catch
            {
                iGold = 0;
            }

            int iErfahrung;
            try
            {
                iErfahrung = Convert.ToInt32(Erfahrung);
            }
            catch
            {
                iErfahrung = 0;
            }

            tbLGold.Text = Convert.ToString(iLSumGold -= iGold);
            tbLKosten.Text = Convert.ToString(iLSumErfahrung -= iErfahrung);
            tbLTage.Text = Convert.ToString(iLSumTage -= iTage);
        }

        /// <summary>
        /// Appends a temporary sum row with the next id, and for printing only makes the grid 30
        /// per id plus 40 tall. After three rows and the sum row, iID is 5, so the height is 190.
        /// The sum row, its id and the old height are taken back whether or not printing was
        /// confirmed.
        /// </summary>
        private void btLprint_Click(object sender, RoutedEventArgs e)
        {
            //addieren
            dgTabelle.Add(new Listensatz() { dgId = iID++, dgLernen = "Summe: ", dgErfahrung = tbLKosten.Text, dgGold = tbLGold.Text, dgTage = tbLTage.Text });
            dgListe.Items.Refresh();
            System.Windows.Controls.PrintDialog PrintDialog1 = new System.Windows.Controls.PrintDialog();

            double beginHeight = ((iID * 30) + 40);
            double beginPHeight = dgListe.Height;
            dgListe.Height = beginHeight;

            if (PrintDialog1.ShowDialog() == true)
            {
                Size pageSize = new Size(dgListe.Width, dgListe.Height);
                Point margin = new Point(20, 20);

                // Lays the grid out at its current size, 20 in from the top left, so PrintVisual
                // prints it at that layout.
                dgListe.Measure(pageSize);
                dgListe.Arrange(new Rect(margin, pageSize));

                PrintDialog1.PrintVisual(dgListe, "Liste");
            }
            dgTabelle.RemoveAt(dgTabelle.Count - 1);
            dgListe.Items.Refresh();
            iID--;

            dgListe.Height = beginPHeight;
        }
    }
}
