# Builds the launcher (CampusOne.exe) and the uninstaller with Mono, and lays out the install
# folder with the stand-ins in stubs/ (see README.md).
MCS = mcs -sdk:4.8 -target:winexe -r:System.Windows.Forms.dll
DEST = $(or $(XDG_DATA_HOME),$(HOME)/.local/share)/Drarazo/CampusOne
export MONO_IOMAP = all

all: bin/CampusOne.exe bin/CampusUninstaller.exe
bin/CampusOne.exe: src/CampusLauncher.cs
	mkdir -p bin && $(MCS) -out:$@ $<
bin/CampusUninstaller.exe: src/CampusUninstaller.cs
	mkdir -p bin && $(MCS) -out:$@ $<

# php.exe is a copy of Debian's php, not a link, so that the uninstaller finds the server by name
# and path; it is left as it is while a server may be running from it.
install: all
	mkdir -p "$(DEST)" bin/http:/127.0.0.1:8765
	cp -r stubs/runtime stubs/app bin/*.exe "$(DEST)"
	test -e "$(DEST)/runtime/php.exe" || cp -L "$$(command -v php)" "$(DEST)/runtime/php.exe"
	ln -sf ../../../stubs/browser bin/http:/127.0.0.1:8765/dashboard

run: install
	PATH="$(CURDIR)/bin:$$PATH" mono "$(DEST)/CampusOne.exe"
uninstall:
	mono "$(DEST)/CampusUninstaller.exe"
test: all
	xvfb-run -a tests/run

.PHONY: all install run uninstall test
